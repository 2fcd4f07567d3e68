/*
 * A plain yard item with no behaviour of its own beyond the base Item.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Yard.Items;
public class SmallRock : Item
{
    public SmallRock(string internalId) : base(internalId)
    {
    }
}
