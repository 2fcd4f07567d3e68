/*
 * Scissors that cut the rope, the old boots tied to it, or a rosebush, with the same handling
 * whether the target arrives through use-on or use-with.
 */
using StorytellerEngine.GameEntities;
using LazyWizardGuide.Game.Locations.Yard.Items;
using LazyWizardGuide.Game.Locations.Outside.Items;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items; 

public class GardeningScissors : Item {

    public GardeningScissors(string internalId) : base(internalId) {
    }

    protected override bool OnUseOn(Item? indirectObject) {
        if (indirectObject is Rope rope) {
            // Cutting the rope cuts the boots off first, then cuts the rope off the pier.
            rope.CutOffBootsFromRope(this); 
            rope.CutOffRopeFromPier(this); 
            return true;
        }
        else if (indirectObject is OldBoots) {
            // The boots are reached through the rope, so the rope is looked up rather than passed
            // in.
            Rope.FindRope(GameState).CutOffBootsFromRope(this); 
            return true;
        }
        else if (indirectObject is Rosebush rosebush) {
            rosebush.TriesToCutRose();
            return true;
        }
        return base.OnUseOn(indirectObject);
    }
    protected override bool OnUseWith(Item? indirectObject) {
        // These are the same branches as in OnUseOn; a change to one must be mirrored in the
        // other.
        if (indirectObject is Rope rope) {
            rope.CutOffBootsFromRope(this); 
            rope.CutOffRopeFromPier(this); 
            return true;
        }
        else if (indirectObject is OldBoots) {
            Rope.FindRope(GameState).CutOffBootsFromRope(this); 
            return true;
        }
        else if (indirectObject is Rosebush rosebush) {
            rosebush.TriesToCutRose();
            return true;
        }

        return base.OnUseWith(indirectObject);
    }
}
