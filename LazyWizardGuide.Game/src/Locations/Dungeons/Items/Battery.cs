/*
 * A plain item type that adds nothing to the base item behaviour.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Dungeons.Items
{
    public class Battery : Item
    {
        public Battery(string internalId) : base(internalId)
        {

        }
    }
}
