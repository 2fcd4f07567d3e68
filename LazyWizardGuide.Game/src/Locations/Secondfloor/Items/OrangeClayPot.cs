/*
 * A prop that forwards both searching in and looking in to the large plant's Search, so the pot
 * and the plant share one search result.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items;

public class OrangeClayPot : Prop
{
    public OrangeClayPot(string internalId) : base(internalId)
    {
    }

    protected override bool OnSearchIn()
    {
        GameState.Find<LargePlant>().Search();
        return true;
    }

    protected override bool OnLookIn()
    {
        GameState.Find<LargePlant>().Search();
        return true;
    }
}
