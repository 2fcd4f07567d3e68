/*
 * Lake room whose item listing adds at most one rope line after the base listing. The line depends
 * on three game flags checked in order: "PulledUpRope", then "CutOffBoots", then "CutOffRope".
 * Entering as the player sets "Found_ShallowDeep". Any Rope in the room cannot be removed until
 * "CutOffRope" is set.
 */
using LazyWizardGuide.Game.Locations.Yard.Items;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Yard;

public class ShallowdeepLake : OutsideRoom
{
    public ShallowdeepLake(string internalId) : base(internalId)
    {
    }

    protected override void DescribeItems()
    {
        base.DescribeItems();

        if (!GameState.HasGameFlag("PulledUpRope"))
        {
            Say("There is a rope tied to the pier that drops down into the deep depths of the lake.");
            return;
        }

        // Reached only once the rope is pulled up; for example, pulled up with the boots still
        // attached prints the boots line.
        if (!GameState.HasGameFlag("CutOffBoots"))
        {
            Say("There is a rope tied to the pier, and the other end is tied to a pair of old boots.");
            return;
        }
        
        // With all three flags set, nothing about the rope is printed.
        if (!GameState.HasGameFlag("CutOffRope"))
        {
            Say("There is a rope tied to the pier.");
        }
    }
    
    protected override void ActorEntering(Actor actor, RoomDirections entryDirection)
    {
        base.ActorEntering(actor, entryDirection);
        
        if (actor == GameState.Player)
        {
            GameState.SetGameFlag("Found_ShallowDeep");
        }
    }

    public override bool CanRemoveContent(Item item)
    {
        // player cannot remove the rope until it is cut off

        if (item is Rope && !GameState.HasGameFlag("CutOffRope"))
        {
            return false;
        }

        return base.CanRemoveContent(item);
    }

    public override void ExplainWhyCannotRemove(Item item)
    {
        // Any Rope gets the pier message, whatever flags are set.
        if (item is Rope)
        {
            Say("The rope is tied to the pier, you cannot remove it.");
            return;
        }
        
        base.ExplainWhyCannotRemove(item);
    }
}
