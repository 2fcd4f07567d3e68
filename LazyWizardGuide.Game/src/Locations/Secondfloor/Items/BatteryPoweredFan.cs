/*
 * A fan that runs only when the Battery item is inside it and its IsOn item flag is set. IsWorking
 * combines both checks, and the exploding-potion cauldron reads it to decide whether the player
 * survives. Turning on, use and flip all route through OnTurnOn and OnTurnOff, and removing the
 * battery while the fan runs clears IsOn.
 */
using LazyWizardGuide.Game.Locations.Dungeons.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameLibrary.DSL;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items;

public class BatteryPoweredFan : ComplexItem {
    public BatteryPoweredFan(string internalId) : base(internalId) {
    }
    protected override bool OnTurnOn() {
        // With no battery inside, the switch does nothing and IsOn stays unset, so the fan can
        // never be on without power.
        var battery = GameState.Find<Battery>();
        if (Contains(battery)) {
            if (HasItemFlag("IsOn")) {
                Say("It is already on and working. Making a nice whooshing sound.");
            } else {
                Say("You turn on the fan. It starts to rotate.");
                SetItemFlag("IsOn");
            }
        } else {
            Say("You flip the swich but nothing happens. There seems to be no battery in the fan.");
        }
        return true;
    }
    protected override bool OnTurnOff() {
        if (HasItemFlag("IsOn")) {
            Say("You turn the fan off.");
            UnsetItemFlag("IsOn");
        } else {
            Say("It is already off.");
        }
        return true;
    }
    protected override bool OnUse() {
        return OnTurnOn();
    }
    protected override bool OnFlip() {
        if (HasItemFlag("IsOn")) {
            OnTurnOff();
        } else {
            OnTurnOn();
        }
        // Flip toggles based on the current IsOn state; with no battery it ends in OnTurnOn's
        // no-battery message.
        return true;
    }

    public override bool CanAddContent(Item? item) {
        if (item is Battery) {
            return true;
        }
        return base.CanAddContent(item);
    }

    protected override void AfterItemAdded(Item? item) {
        base.AfterItemAdded(item);

        if (item is Battery) {
            // Once is keyed on BatteryAdded, so reinserting the battery adds no more points.
            Once("BatteryAdded", () =>  GameState.AddScore(1));
        }
    }

    protected override void AfterItemRemoved(Item? item) {
        if (item is Battery && HasItemFlag("IsOn")) {
            UnsetItemFlag("IsOn");
            Say("As you take out the battery, the fan stops working.");
        } else {
            base.AfterItemRemoved(item);
        }
    }

    public bool IsWorking {
        get {
            var battery = GameState.Find<Battery>();
            if (Contains(battery) && HasItemFlag("IsOn")) {
                return true;
            }
            return false;
        }
    }
}
