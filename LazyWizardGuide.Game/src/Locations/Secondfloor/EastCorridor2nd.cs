/*
 * Bars the player from going in from this corridor and explains why when they try. CanLeave turns
 * down the In direction every time and hands every other direction to the base room, and
 * ExplainWhyCannotLeave prints its own message only for In. The two overrides have to agree on
 * which direction is blocked, or the player is stopped without the right explanation.
 */
using System.Linq;
using StorytellerEngine.GameEntities;
using  StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Secondfloor;
public class EastCorridor2nd : InsideRoom
{
    public EastCorridor2nd(string internalId) : base(internalId)
    {
    }

    public override bool CanLeave(RoomDirections exitDirection)
    {
        // In is refused with no condition, so this exit can never be used from here; other
        // directions keep the base room's rules.
        if (exitDirection==RoomDirections.In)
        {
            return false;
        }
        return base.CanLeave(exitDirection);
    }

    public override void ExplainWhyCannotLeave(RoomDirections direction)
    {
        if (direction==RoomDirections.In)
        {
            // The braces around white mark a colour span for the engine's text output; a literal
            // string needs no doubled braces.
            Say("A deep voice booms in your head: {white}Only girls are allowed in the Girls Dormitory!{} A strange force stops you from stepping into the girl's dormitory.");
        }
        else
        base.ExplainWhyCannotLeave(direction);
    }

}
