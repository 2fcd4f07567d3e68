/*
 * An outdoor room whose northwest exit leads to the room with id ForestRoad only once the player
 * can see invisible things; otherwise the base map decides.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Outside;



public class RoadToForest : OutsideRoom {

    public RoadToForest(string internalId) : base(internalId) {
    }

    public override string? GetDestinationId(RoomDirections dir) {
        if (dir == RoomDirections.Northwest && GameState.HasGameFlag(GameFlags.CanSeeInvisible)) {
            return "ForestRoad";
        }
        return base.GetDestinationId(dir);
    }
}
