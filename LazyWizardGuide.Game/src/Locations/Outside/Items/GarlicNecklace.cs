/*
 * A wearable item with no behaviour beyond the Wearable base.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Outside.Items;

public class GarlicNecklace : Wearable
{
    public GarlicNecklace(string internalId) : base(internalId)
    {
    }
}
