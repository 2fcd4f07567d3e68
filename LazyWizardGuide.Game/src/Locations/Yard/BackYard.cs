/*
 * Outdoor room that sets the "Tried_RockHammer" game flag each time the player, and no other
 * actor, enters it, after the base entry handling has run.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Yard;

public class BackYard : OutsideRoom
{
    public BackYard(string internalId) : base(internalId)
    {
    }
    
    protected override void ActorEntering(Actor actor, RoomDirections entryDirection)
    {
        base.ActorEntering(actor, entryDirection);

        if (actor == GameState.Player)
        {
            GameState.SetGameFlag("Tried_RockHammer");
        }
    }
}
