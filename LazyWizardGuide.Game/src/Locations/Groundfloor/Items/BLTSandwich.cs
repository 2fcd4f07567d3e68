/*
 * Refuses both eating and drinking the sandwich. Each handler prints one message and returns true
 * without changing any game state.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class BLTSandwich : ComplexItem
{
    public BLTSandwich(string internalId) : base(internalId)
    {
    }

    protected override bool OnDrink()
    {
        Say($"You normally don't drink sandwiches. Not to mention, {TheDesc} looks disgusting.");
        return true;
    }

    protected override bool OnEat()
    {
        Say($"{TheDesc.Capitalize()} looks disgusting, you don't want to eat {ItOrThem}.");
        return true;
    }
}
