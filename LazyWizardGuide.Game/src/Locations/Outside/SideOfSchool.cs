/*
 * An outside room below the magic window. The hanging rope is described, and Up/In are allowed,
 * only when MagicWindow is broken and RopeCutFromPier is tied to it. When the player arrives by
 * Down or Out, the rope escape runs through Once under the Escape key. It adds 5 points, records
 * the achievement and sets Exit_Completed before ACT2 fires, like MagicalRunes.BreakRunes.
 */
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using LazyWizardGuide.Game.Locations.Yard.Items;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Outside;

public class SideOfSchool : OutsideRoom
{
    public SideOfSchool(string internalId) : base(internalId)
    {
    }

    protected override void DescribeRoom()
    {
        base.DescribeRoom();
        var magicWindow = GameState.Find<MagicWindow>();
        var rope = GameState.Find<RopeCutFromPier>();
        if (magicWindow.IsBroken && rope.IsTiedToWindow)
        {
            Item.Say("There is rope hanging from the second story window.");
        }
    }

    public override bool CanLeave(RoomDirections exitDirection)
    {
        if (exitDirection is RoomDirections.Up or RoomDirections.In)
        {
            var magicWindow = GameState.Find<MagicWindow>();
            var rope = GameState.Find<RopeCutFromPier>();
            if (magicWindow.IsBroken && rope.IsTiedToWindow)
            {
                return true;
            }

            // Up and In return false with no text of their own when either condition fails, for
            // example when the rope is tied but the window is intact.
            return false;
        }

        return base.CanLeave(exitDirection);
    }

    /// <summary>
    /// The player arriving here by Down or Out counts as the rope escape.
    /// </summary>
    protected override void ActorEntering(Actor actor, RoomDirections entryDirection)
    {
        if (actor is PlayerActor && (entryDirection == RoomDirections.Down || entryDirection == RoomDirections.Out))
        {
            // Both ways out of school, this one and the runes, set Exit_Completed and trigger
            // ACT2. Only the achievement's second argument, ROPE or RUNES, tells them apart.
            Once("Escape", () => EscapedFromSchoolUsingRope());
        }

        base.ActorEntering(actor, entryDirection);
    }

    private void EscapedFromSchoolUsingRope()
    {
        GameState.AddScore(5);
        GameState.Achieve("OUTOFSCHOOL", "ROPE");
        GameState.SetGameFlag("Exit_Completed");
        GameState.TriggerGlobalEvent("ACT2");
    }
}
