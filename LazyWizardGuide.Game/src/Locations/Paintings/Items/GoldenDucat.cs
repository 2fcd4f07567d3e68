/*
 * An item that sets the FoundDucat game flag the first time it is picked up, after the base pickup
 * handling has run.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Paintings.Items;

public class GoldenDucat : Item {
    public GoldenDucat(string internalId) : base(internalId) {
    }

    protected override void ItemPickedUp(bool announce) {
        base.ItemPickedUp(announce);
        Once("FoundDucat", () => {
            GameState.SetGameFlag(GameFlags.FoundDucat);
        });
    }
}
