/*
 * A carried pinch of sand that cannot be set down. Dropping it, or putting it into or onto a
 * container, prints a scatter message and takes it out of whatever holds it.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Dungeons.Items
{
    public class BitOfSand : Item
    {
        public BitOfSand(string internalId) : base(internalId)
        {
        }

        protected override void ItemDropped()
        {
            SandDisappears();
        }

        protected override void ItemPutInto(Container container)
        {
            SandDisappears();
        }

        protected override void ItemPutOnto(Container container)
        {
            SandDisappears();
        }

        private void SandDisappears()
        {
            Say($"As you drop {TheDesc} it just scatters into the air and is gone.");
            // It is removed from its current holder, so the player no longer has it and Sand's
            // take action can hand it out again.
            Container.RemoveContent(this);
        }

        public override string ADesc => GetShortDescription();
    }
}
