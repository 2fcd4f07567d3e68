using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities.CommonItems;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

/// <summary>
/// Same handling as the kitchen cupboard, but for a Box: the gnome refuses, KitchenTouching is
/// flagged, and the base open is never called.
/// </summary>
public class KitchenDrawer : Box
{
    public KitchenDrawer(string internalId) : base(internalId)
    {
    }

    protected override bool OnOpen()
    {
        GameState.Find<KitchenGnome>().SayAsActor("No touching in my kitchen!");
        GameState.SetGameFlag("KitchenTouching");
        return true;
    }
}
