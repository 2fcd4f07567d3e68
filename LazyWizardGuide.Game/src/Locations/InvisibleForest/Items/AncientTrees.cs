/*
 * Climbing the trees, plainly or up, goes to CannotClimb. It prints one warning and returns true,
 * changing no state.
 */
using LazyWizardGuide.Game.Spells;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.InvisibleForest.Items;

internal class AncientTrees : Prop
{
    public AncientTrees(string internalId) : base(internalId)
    {
    }

    protected override bool OnClimb()
    {
        return CannotClimb();
    }

    protected override bool OnClimbUp()
    {
        return CannotClimb();
    }

    private static bool CannotClimb()
    {
        Say("That sounds dangerous. You should not risk injury in the middle of the exam.");
        return true;
    }
}
