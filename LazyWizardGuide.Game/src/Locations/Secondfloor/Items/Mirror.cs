/*
 * A plain item with no behaviour beyond the base item.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items; 

public class Mirror: Item {
    public Mirror(string internalId) : base(internalId) {
    }
}
