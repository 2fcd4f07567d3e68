/*
 * Boots item that refuses wearing and plain cutting, and handles each form of cutting the boots
 * off the lake rope. A cut-off with no target finds the rope through Rope.FindRope. A cut-off from
 * the rope goes to CutOffBootsFromRope. A cut-off with the gardening scissors calls the rope's own
 * cut-off routine directly. The "CutOffBoots" game flag decides whether the boots still count as
 * tied, and before it is set the player must carry the scissors.
 */
using System;
using System.Linq;
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Yard.Items;

public class OldBoots : Item
{
    public OldBoots(string internalId) : base(internalId)
    {
    }

    protected override bool OnLookIn()
    {
        Say("Someone wrote the initials {white}E.W.{} into the boots.");
        return true;
    }

    protected override bool OnWear()
    {
        Say("One, these are women's boots, and two, they are too small. Not for you to wear them!");
        return true;
    }

    protected override bool OnCut()
    {
        Say($"They might be old, but there is no reason to ruin {this.TheDesc} by cutting {this.ItOrThem}.");
        return true;
    }

    protected override bool OnCutOff()
    {
        Rope rope = Rope.FindRope(GameState);
        bool result = CutOffBootsFromRope(rope);
        if (result)
        {
            return result;
        }

        return base.OnCutOff();
    }

    protected override bool OnCutFrom(Item fromObject)
    {
        // Cutting the boots from something is handled the same as cutting them off from that
        // thing.
        return OnCutOffFrom(fromObject);
    }

    protected override bool OnCutOffFrom(Item fromObject)
    {
        if (fromObject is Rope rope)
        {
            return CutOffBootsFromRope(rope);
        }
        
        return base.OnCutOffFrom(fromObject);
    }

    /// <summary>
    /// Every path returns true, so the command counts as handled. The rope's cut-off routine runs
    /// only while "CutOffBoots" is unset and the player holds the scissors; otherwise only a
    /// message is printed.
    /// </summary>
    private bool CutOffBootsFromRope(Rope rope)
    {
        if (!GameState.HasGameFlag("CutOffBoots"))
        {
            GardeningScissors scissors = GameState.Find<GardeningScissors>();

            if (!GameState.Player.Contains(scissors))
            {
                Say("You don't seem to have anything to cut off " + this.TheDesc + " with.");
                return true;
            }

            rope.CutOffBootsFromRope(scissors, true);
        }
        else
        {
            Say("The boots are not attached to anything right now! No need to cut them off.");
        }

        return true;
    }
    
    protected override bool OnCutWith(Item withObject)
    {
        // Cutting with an item is routed the same as cutting off with it.
        return OnCutOffWith(withObject);
    }
    
    protected override bool OnCutOffWith(Item withObject)
    {
        if (withObject is GardeningScissors scissors)
        {
            Rope rope = Rope.FindRope(GameState);
            // When the scissors are named, the rope routine is called directly, and the value
            // returned still comes from the base handler.
            rope.CutOffBootsFromRope(scissors, true);
        }
        return base.OnCutOffWith(withObject);
    }
}
