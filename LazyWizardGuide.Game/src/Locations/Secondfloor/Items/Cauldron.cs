/*
 * A fixed container that takes no contents and can be picked up only after Thomas's boots quest or
 * sleep quest is completed. A refused take makes Thomas speak and records flags, and the first
 * pickup grants an achievement.
 */
using LazyWizardGuide.Game.Locations.Secondfloor.Actors;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items; 

public class Cauldron: InContainer {

    public Cauldron(string internalId) : base(internalId) {
        Flags |= ItemFlags.NotDetailed;
        Flags &= ~ItemFlags.Moveable;
    }

    protected override void ItemPickedUp(bool announce) {
        base.ItemPickedUp(announce);
        // TEAMPLAYER wins when both quest flags are set. The throw is reached only if a pickup
        // happens with neither flag set, which CanActorTakeItem refuses.
        Once("CauldronPickup", () => {
            if (GameState.HasGameFlag(GameFlags.Completed_ThomasBoots)) {
                GameState.Achieve("TEAMPLAYER");
            } else if (GameState.HasGameFlag(GameFlags.Completed_ThomasSleeps)) {
                GameState.Achieve("THIEF");
            } else {
                throw new InvalidOperationException("GameState is not valid!");
            }
        });
    }

    public override bool CanAddContent(Item? item) {
        return false;
    }

    public override void ExplainWhyCannotAdd(Item? item) {
        Say("No need to put things into the cauldron just yet. If you were thinking of brewing potions, components should be with you in your inventory.");
    }
    
    protected override bool CanActorTakeItem(Actor actor) {
        if (GameState.HasGameFlag(GameFlags.Completed_ThomasBoots)|| GameState.HasGameFlag(GameFlags.Completed_ThomasSleeps)) {
            return true;
        }
        // Each refused take records that the player knows about the cauldron.
        GameState.SetGameFlag(GameFlags.KnowsAbout_Cauldron);
        return false;
    }

    protected override void ExplainWhyCannotTakeItem() {
        GameState.Find<Thomas>().SayAsActor("Hey! Hands off my cauldron!", false);
        GameState.SetGameFlag(GameFlags.Tried_ThomasCauldron);
    }
}
