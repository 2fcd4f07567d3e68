/*
 * Using the mortar on or with a SmallBone hands the work to the bone's SmashSmallBone, passing the
 * mortar in as the tool. Any other target falls back to the base Item handling, and both wordings
 * behave the same.
 */
using LazyWizardGuide.Game.Locations.Dungeons.Items;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class MarbleMortar : Item
{
    public MarbleMortar(string internalId) : base(internalId)
    {
    }

    protected override bool OnUseOn(Item indirectObject)
    {
        if (indirectObject is SmallBone smallBone)
        {
            smallBone.SmashSmallBone(this);
            return true;
        }
        return base.OnUseOn(indirectObject);
    }

    protected override bool OnUseWith(Item indirectObject)
    {
        if (indirectObject is SmallBone smallBone)
        {
            smallBone.SmashSmallBone(this);
            return true;
        }
        return base.OnUseWith(indirectObject);
    }
}
