/*
 * A plain item whose ADesc is its short description rather than the inherited phrasing.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Dungeons.Items
{
    public class BoneDust : Item
    {
        public BoneDust(string internalId) : base(internalId)
        {

        }

        public override string ADesc => GetShortDescription();
    }
}
