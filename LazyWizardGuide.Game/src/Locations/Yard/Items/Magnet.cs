/*
 * Plain item with no behavior beyond its base class.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Yard.Items;

public class Magnet : Item
{
    public Magnet(string internalId) : base(internalId)
    {
    }
}
