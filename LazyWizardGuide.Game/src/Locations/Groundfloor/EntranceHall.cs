/*
 * Keeps the player from leaving the entrance hall outward until the gargoyle reports its runes
 * disabled. CanLeave sends Out/O to TriesToLeave, which prints the refusal itself and returns
 * false. ExplainWhyCannotLeave then stays silent for those directions, so the refusal is not
 * printed twice. TriesToLeave is public, and MainEntrance reuses it for the same check.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor;

public class EntranceHall : InsideRoom
{
    public EntranceHall(string internalId) : base(internalId)
    {
    }

    public override bool CanLeave(RoomDirections exitDirection)
    {
        if (exitDirection is RoomDirections.Out or RoomDirections.O)
        {
            return TriesToLeave();
        }
        return base.CanLeave(exitDirection);
    }

    public bool TriesToLeave()
    {
        var gargoyle = GameState.Find<EntranceHallGargoyle>();
        if (gargoyle.AreRunesDisabled)
        {
            return true;
        }

        Say($"A magical force stops you before you could even touch the double doors.");
        // The wording depends on where the player is. In the hall, the gargoyle warns and
        // TriedToGoOutside is flagged; elsewhere, the voice comes through the doors.
        if (GameState.Player.Location == this)
        {
            gargoyle.SayAsActor("You ... exam. No ... go ... outside.");
            GameState.SetGameFlag("TriedToGoOutside");
        }
        else
        {
            Say($"You hear a raspy, low voice from the other side of the doors.");
            gargoyle.SayAsActor("You ... cannot ... come ... in.");
        }

        return false;
    }

    public override void ExplainWhyCannotLeave(RoomDirections direction)
    {
        if (direction is RoomDirections.Out or RoomDirections.O)
        {
            return;
        }
        base.ExplainWhyCannotLeave(direction);
    }
}
