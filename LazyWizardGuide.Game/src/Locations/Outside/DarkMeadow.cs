/*
 * An outdoor room that closes its northwest, northeast and west exits with a road-closed message.
 * Every other direction is left to the base room rules.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Outside;

public class DarkMeadow : OutsideRoom
{
    public DarkMeadow(string internalId) : base(internalId)
    {
    }

    public override bool CanLeave(RoomDirections exitDirection)
    {
        // This list of directions must match the one in ExplainWhyCannotLeave, or a blocked exit
        // would get the generic refusal.
        if (exitDirection == RoomDirections.Northwest || exitDirection == RoomDirections.Northeast || exitDirection == RoomDirections.West)
        {
            return false;
        }
        return base.CanLeave(exitDirection);
    }

    public override void ExplainWhyCannotLeave(RoomDirections direction)
    {
        if (direction == RoomDirections.Northwest || direction == RoomDirections.Northeast || direction == RoomDirections.West)
        {
            Say("The road is closed that way. There is a red sign by the road.");
        }
        else
        {
            base.ExplainWhyCannotLeave(direction);
        }
    }
}
