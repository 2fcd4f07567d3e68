/*
 * Keeps the player downstairs until the Act2 flag is set, with Mr Ord Nung speaking the refusal
 * inside CanLeave. ExplainWhyCannotLeave returns early for Up/U, so no second, generic explanation
 * follows.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor;

public class GreatStaircase : InsideRoom
{
    public GreatStaircase(string internalId) : base(internalId)
    {
    }

    public override bool CanLeave(RoomDirections exitDirection)
    {
        if (exitDirection is RoomDirections.Up or RoomDirections.U)
        {
            // Other exits, and Up once Act2 is set, fall through to the base rules.
            if (!GameState.HasGameFlag("Act2"))
            {
                GameState.Find<MrOrdNung>()
                    .SayAsActor("I am very sorry Young Master, but until I have cleaned up the ghost, I cannot let you upstairs.");
                return false;
            }
        }

        return base.CanLeave(exitDirection);
    }

    public override void ExplainWhyCannotLeave(RoomDirections direction)
    {
        if (direction is RoomDirections.Up or RoomDirections.U)
        {
            return;
        }
        base.ExplainWhyCannotLeave(direction);
    }
}
