/*
 * The upper end of the tied rope, which moves the player down when climbed.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items;

public class TiedRopeTop : TiedRopeBase
{
    public TiedRopeTop(string internalId) : base(internalId)
    {
    }

    protected override bool OnClimbDown()
    {
        Say($"You climb down using {TheDesc}.");
        // The up/down hint is shown only on the first climb, before the move.
        Once("Climb", () => {
            Say("{cyan}You may now simply use the {yellow}up{cyan} and {yellow}down{cyan} commands to move on the rope. You can of course still use {yellow}climb{cyan} if you prefer to.{}");
        });
        GameState.Player.MakePlayerMove(RoomDirections.Down);
        return true;
    }

}
