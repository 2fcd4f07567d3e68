/*
 * A flashlight that never works: turning it on or off, or flipping it, prints the same failure
 * message, and fixing is refused. Opening or closing it marks the Battery item as Found every
 * time. Searching does that only while the battery is still inside and otherwise falls back to the
 * base search. CanAddContent always lets that battery back in, whatever the base rules say.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.CommonItems;

namespace LazyWizardGuide.Game.Locations.Dungeons.Items
{
    public class Flashlight : ComplexItem
    {
        public Flashlight(string internalId) : base(internalId)
        {
        }

        protected override bool OnTurnOn()
        {
            Say($"Click-click. Nothing. Maybe {TheDesc} is broken?");
            return true;
        }

        protected override bool OnTurnOff()
        {
            Say($"Click-click. Nothing. Maybe {TheDesc} is broken?");
            return true;
        }

        protected override bool OnFlip()
        {
            Say($"Click-click. Nothing. Maybe {TheDesc} is broken?");
            return true;
        }

        protected override bool OnFix()
        {
            Say($"You are not really good at fixing broken electronic devices.");
            return true;
        }

        protected override bool OnOpen()
        {
            Say($"No need to open the flashlight separately. You can just take the battery if you want to.");
            FindBattery();
            return true;
        }

        protected override bool OnClose()
        {
            Say($"No need to open the flashlight separately. You can just take the battery if you want to.");
            FindBattery();
            return true;
        }

        protected override bool OnSearch()
        {
            // The battery is looked up by its internal id on each call; once it has been taken
            // out, this branch is skipped and the base search runs.
            if (GameState.Find<Battery>("Battery").Container == this)
            {
                Say($"The only thins you find about the flashlight is that is has a battery inside.");
                FindBattery();
                return true;
            }
            return base.OnSearch();
        }

        private void FindBattery()
        {
            GameState.Find<Battery>("Battery").SetState(ItemState.Found);
        }

        public override bool CanAddContent(Item item)
        {
            // The match is on the internal id rather than the type, so only the item registered as
            // Battery bypasses the base check.
            if (item.InternalId == "Battery")
                return true;
            return base.CanAddContent(item);
        }
    }
}
