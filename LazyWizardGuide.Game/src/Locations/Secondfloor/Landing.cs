/*
 * Gates the In exit of this landing on the player carrying a Letter, and records the attempt when
 * they are turned away. CanLeave checks the player's inventory through GameState on every try, so
 * the exit opens as soon as the Letter is picked up and closes again if it is dropped.
 * ExplainWhyCannotLeave prints the refusal and sets the Tried_Letter game flag, which other code
 * can read.
 */
using StorytellerEngine.GameEntities;

using LazyWizardGuide.Game.Locations.Outside.Items;


namespace LazyWizardGuide.Game.Locations.Secondfloor;
public class Landing : InsideRoom
{
    public Landing(string internalId) : base(internalId)
    {
    }

    public override bool CanLeave(RoomDirections exitDirection)
    {
        if (exitDirection==RoomDirections.In)
        {
            // DoesPlayerHave is asked on each attempt and nothing is cached, so the answer follows
            // the player's current inventory.
            if (GameState!.DoesPlayerHave<Letter>())
                return true;
            return false;
        }
        return base.CanLeave(exitDirection);
    }

    public override void ExplainWhyCannotLeave(RoomDirections direction)
    {
        if (direction==RoomDirections.In)
        {
            Say("A deep voice booms in your head: {white}Students without business are not allowed in the Teacher's Lounge!{} A strange force keeps you from stepping into the room next door.");
            // The flag is set on each refused attempt; setting a flag that is already set leaves
            // it unchanged.
            GameState!.SetGameFlag("Tried_Letter");
        }
        else
            base.ExplainWhyCannotLeave(direction);
    }

}
