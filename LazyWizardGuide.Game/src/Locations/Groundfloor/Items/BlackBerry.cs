/*
 * Refuses eating or drinking the berries, and both handlers return true with no state change. The
 * text follows TheDesc with "are", so the description is written as a plural.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class BlackBerry : Item
{
    public BlackBerry(string internalId) : base(internalId)
    {
    }

    protected override bool OnEat()
    {
        Say($"{TheDesc.Capitalize()} are extremely poisonous, you do not want to eat something like that.");
        return true;
    }

    protected override bool OnDrink()
    {
        Say($"{TheDesc.Capitalize()} are extremely poisonous, even a drop of their juice would do very bad things. You do not want to eat or drink something like that.");
        return true;
    }
}
