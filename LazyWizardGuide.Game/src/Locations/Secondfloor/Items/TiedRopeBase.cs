/*
 * Shared base for the two ends of the rope tied to the window. Every cut, pull, push and untie
 * attempt, and the fixed-item message, prints one refusal saying the rope is a permanent route.
 * Subclasses add only the climb direction.
 */
using LazyWizardGuide.Game.Locations.Outside.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items;

public abstract class TiedRopeBase : Prop {
    protected TiedRopeBase(string internalId) : base(internalId) {
    }

    protected override bool OnCut() {
        ExplainWhyNoInteraction();
        return true;
    }

    protected override bool OnCutOff() {
        ExplainWhyNoInteraction();
        return true;
    }

    protected override bool OnCutWith(Item? withObject) {
        // Only the scissors are intercepted; cutting with any other tool falls to the base
        // handling.
        if (withObject is GardeningScissors) {
            ExplainWhyNoInteraction();
            return true;
        }
        return base.OnCutWith(withObject);
    }

    protected override bool OnCutOffWith(Item? withObject) {
        if (withObject is GardeningScissors) {
            ExplainWhyNoInteraction();
            return true;
        }
        return base.OnCutOffWith(withObject);
    }

    protected override bool OnPull() {
        ExplainWhyNoInteraction();
        return true;
    }

    protected override bool OnPush() {
        ExplainWhyNoInteraction();
        return true;
    }

    /// <summary>
    /// Untying is refused, so the climbing route cannot be removed.
    /// </summary>
    protected override bool OnUntie() {
        ExplainWhyNoInteraction();
        return true;
    }

    protected override bool OnUntieFrom(Item? fromObject) {
        ExplainWhyNoInteraction();
        return true;
    }

    protected override void SayFixedItem(string? defaultFixed = null) {
        // Replaces the generic fixed-item text with the same refusal.
        ExplainWhyNoInteraction();
    }

    private void ExplainWhyNoInteraction() {
        Say($"{TheDesc.Capitalize()} is now tied to the window and is a permanent route in and out of the school. Leave it alone.");
    }


}
