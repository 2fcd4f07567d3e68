/*
 * The lower end of the tied rope, which lets the player climb up one room; the base class refuses
 * all other rope interaction.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items;

public class TiedRopeBottom : TiedRopeBase
{
    public TiedRopeBottom(string internalId) : base(internalId)
    {
    }

    protected override bool OnClimbUp()
    {
        Say($"You climb up using {TheDesc}.");
        GameState.Player.MakePlayerMove(RoomDirections.Up);
        return true;
    }
}
