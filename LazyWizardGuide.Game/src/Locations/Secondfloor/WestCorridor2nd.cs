/*
 * Handles the corridor window that leads outside by rope. DescribeRoom, FilterVisibleExits and
 * CanLeave all read two facts: whether the MagicWindow is broken and whether the rope is tied to
 * it. The Out and Down exits are hidden and blocked unless both hold, and ExplainWhyCannotLeave
 * gives its own message only when the window is broken but the rope is not tied. The tied state
 * lives in a game flag shared by both rope classes, so looking up RopeCutFromPier gives the right
 * answer whichever rope object is in play.
 */
using System.Collections.Generic;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;
using LazyWizardGuide.Game.Locations.Yard.Items;
using LazyWizardGuide.Game.Locations.Secondfloor.Items;

namespace LazyWizardGuide.Game.Locations.Secondfloor;
public class WestCorridor2nd : InsideRoom
{
    public WestCorridor2nd(string internalId) : base(internalId)
    {
    }

    protected override void DescribeRoom()
    {
        base.DescribeRoom();
        var rope = GameState!.Find<RopeCutFromPier>();
        // IsTiedToWindow reads the TiedToWindow game flag, so this holds even after TieToWindow
        // has taken this rope object out of the game.
        if (rope!.IsTiedToWindow)
        {
            Say($"{rope.ADesc!.Capitalize()} is tied to the window and leads down.");
        }
    }

    protected override bool FilterVisibleExits(KeyValuePair<RoomDirections, RoomExit> exit)
    {
        // Out and Down lead to the same place, so both follow one rule: shown only when the window
        // is broken and the rope is tied.
        if (exit.Key == RoomDirections.Out || exit.Key == RoomDirections.Down)
        {
            var window = GameState!.Find<MagicWindow>();
            var rope = GameState!.Find<RopeCutFromPier>();
            if (!window!.IsBroken)
                return false;
            if (!rope.IsTiedToWindow)
                return false;
            return true;
        }
        return base.FilterVisibleExits(exit);
    }

    public override bool CanLeave(RoomDirections exitDirection)
    {
        if (exitDirection==RoomDirections.Out || exitDirection==RoomDirections.Down)
        {
            var window = GameState!.Find<MagicWindow>();
            var rope = GameState!.Find<RopeCutFromPier>();
            if (!window!.IsBroken)
                return false;
            if (!rope.IsTiedToWindow)
                return false;
            return true;
        }
        return base.CanLeave(exitDirection);
    }

    /// <summary>
    /// For a blocked Out or Down exit with the window still whole, the base explanation is used;
    /// this branch covers only a broken window with no rope tied.
    /// </summary>
    public override void ExplainWhyCannotLeave(RoomDirections direction)
    {
        if (direction==RoomDirections.Out || direction==RoomDirections.Down)
        {
            var window = GameState!.Find<MagicWindow>();
            var rope = GameState!.Find<RopeCutFromPier>();
            if (window!.IsBroken && !rope.IsTiedToWindow)
            {
                Say("It's an awful long way down. You cannot just jump out a window!");
                return;
            }
        }
        base.ExplainWhyCannotLeave(direction);
    }
}
