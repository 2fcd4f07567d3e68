/*
 * An item whose first pickup sets the Completed_MagnifyingGlass game flag; because of the Once
 * key, later pickups run only the base handling.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items; 

public class MagnifyingGlass : Item {
    public MagnifyingGlass(string internalId) : base(internalId) {
    }
    protected override void ItemPickedUp(bool announce = true) {
        base.ItemPickedUp(announce);

        Once("PickedUp_MagnifyingGlass", () => {
            GameState.SetGameFlag(GameFlags.Completed_MagnifyingGlass);
        });
    }
}
