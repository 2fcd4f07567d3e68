/*
 * Marks the Letter task as done by setting the Completed_Letter flag whenever the player enters
 * this room; other actors entering do not set it.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor;
public class TeachersLounge : InsideRoom
{
    public TeachersLounge(string internalId) : base(internalId)
    {
    }

    protected override void ActorEntering(Actor actor, RoomDirections entryDirection)
    {
        // The base entry logic runs first, so the flag is set only after the engine has handled
        // the player's arrival.
        base.ActorEntering(actor, entryDirection);
        if (actor == GameState!.Player)
        {
            GameState!.SetGameFlag("Completed_Letter");
        }
    }

}
