/*
 * An indoor room that adds nothing beyond its base room behaviour.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Outside;

public class MagicalSupplies : InsideRoom
{
    public MagicalSupplies(string internalId) : base(internalId)
    {
    }
}
