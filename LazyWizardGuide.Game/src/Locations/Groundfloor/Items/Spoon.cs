/*
 * Makes the spoon a carried container that refuses to hold anything. The constructor swaps the
 * furniture-container flag for the carrying-container flag. CanAddContent is always false, and
 * ExplainWhyCannotAdd gives the refusal.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class Spoon : Container
{
    public Spoon(string internalId) : base(internalId)
    {
        Flags &= ~ItemFlags.IsFurnitureContainer;
        Flags |= ItemFlags.IsCarryingContainer;
    }
    public override bool CanAddContent(Item item) => false;
    public override void ExplainWhyCannotAdd(Item item)
    {
        Say($"While technically {ADesc} can be used to hold small items, you have no desire to perform acrobatics by balancing something on {TheDesc}.");
    }
}
