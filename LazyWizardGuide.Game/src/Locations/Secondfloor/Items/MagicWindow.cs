/*
 * A window that never opens but can be smashed with the magic rock; after that, a rope tied to it
 * lets the player climb down. Its Broken item flag drives IsBroken, the description text and the
 * climb checks. Breaking attempts record flags and score in the game state.
 */
using LazyWizardGuide.Game.Locations.Yard.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items; 

public class MagicWindow: InContainer {
    public MagicWindow(string internalId) : base(internalId) {
        Flags |= ItemFlags.NotDetailed | ItemFlags.CanOpen;
    }

    /// <summary>
    /// Opening always fails, even when the window is broken; the broken case only adds a note about
    /// the missing glass.
    /// </summary>
    protected override bool OnOpen() {
        Say("You try to open the window, but it appears not to open. Not stuck or something, it was just not designed to be opened.");
        if (IsBroken) {
            Say("Also, the glass seems to be missing from the window.");
        }
        return true;
    }
    
    protected override bool OnClose() {
        if (IsBroken) {
            Say($"{TheDesc.Capitalize()} is already closed, and also the glass is missing from it.");
        } else {
            Say($"{TheDesc.Capitalize()} is already closed.");
        }
        return true;
    }

    protected override bool OnPull() {
        Say($"You pull real hard on {TheDesc}, without any effect.");
        return true;
    }

    protected override bool OnPush() {
        Say($"{TheDesc.Capitalize()} is already closed shut, so pushing will not do much. At all.");
        return true;
    }

    protected override bool OnClean() {
        Say($"{TheDesc.Capitalize()} is very clean. As is everything in the school. Magic.");
        return true;
    }

    protected override bool OnLookOut() {
        Describe();
        return true;
    }

    protected override bool OnClimbOut() {
        // Leaving needs both a broken window and the cut rope tied to it; only then does the
        // player move down.
        if (IsBroken) {
            if (GameState.Find<RopeCutFromPier>().IsTiedToWindow) {
                GameState.Player.MakePlayerMove(RoomDirections.Down);
            } else {
                Say("It's a long way down. You don't want to risk a fall.");
            }
        } else {
            Say($"With the glass intact, you cannot climb out {TheDesc}.");
        }
        return true;
    }
    
    protected override bool OnClimbDown() {
        // Climbing down the window is the same action as climbing out.
        return OnClimbOut();
    }

    public override void Describe(bool byVerb = false) {
        if (IsBroken) {
            Say("The window on the western wall overlooks some trees and bushes near the school building. It is missing its glass.");
            // The rope line is added only for the broken window; the intact window keeps the base
            // description.
            var ropeCut = GameState.Find<RopeCutFromPier>();
            if (ropeCut.IsTiedToWindow) {
                Say($"{ropeCut.ADesc.Capitalize()} is tied to the window and leads down.");
            }
        } else {
            base.Describe(byVerb);
        }
    }

    public override bool CanAddContent(Item? item) {
        // Only rope items can be placed in the window; every other item is refused.
        if (item is Rope) {
            return true;
        }
        return false;
    }

    protected override bool OnBreak() {
        if (HasItemFlag("Broken")) {
            Say($"{TheDesc.Capitalize()} is already broken.");
        } else {
            Say($"You would just cut your hands. Maybe try to break {TheDesc} with something.");
            // Breaking the glass bare-handed never succeeds but records the attempt, as
            // TryBreakWindow does.
            GameState.SetGameFlag(GameFlags.Tried_MagicWindow);
        }
        return true;
    }

    protected override bool OnBreakWith(Item? objectToUse) {
        if (HasItemFlag("Broken")) {
            Say($"{TheDesc.Capitalize()} is already broken.");
        } else {
            // Only the magic rock breaks the glass; any other tool, or none, gets the hard-glass
            // message.
            if (objectToUse is MagicRock magicRock) {
                BreakMagicWindow(magicRock);
            } else {
                TryBreakWindow();
            }
        }
        return true;
    }

    internal void TryBreakWindow() {
        Say("Try as you may, magic glass is really hard to break.");
        GameState.SetGameFlag(GameFlags.Tried_MagicWindow);
    }

    public bool IsBroken {
        // Reads the same Broken item flag that OnBreak and OnBreakWith check directly.
        get => HasItemFlag("Broken");
    }

    /// <summary>
    /// This method does not check IsBroken itself: each call sets the flags and adds 2 points, so
    /// callers check first, as OnBreakWith does.
    /// </summary>
    public void BreakMagicWindow(MagicRock magicRock) {
        Say($"As you hit the glass with {magicRock.TheDesc}, {TheDesc} is smashed into tiny peaces. Luckily the window is made of safety magic glass, so the pieces disintegrate right away, leaving behind no sharp edges that could cause accidents.");
        SetItemFlag("Broken");
        GameState.SetGameFlag(GameFlags.Completed_MagicWindow);
        GameState.AddScore(2);
    }
}
