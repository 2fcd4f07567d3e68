using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities.CommonItems;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

/// <summary>
/// Opening is always met by the kitchen gnome's complaint and sets KitchenTouching. The base
/// Cupboard open is never called, so this handler never opens the cupboard.
/// </summary>
public class KitchenCupboard : Cupboard
{
    public KitchenCupboard(string internalId) : base(internalId)
    {
    }

    protected override bool OnOpen()
    {
        GameState.Find<KitchenGnome>().SayAsActor("No touching in my kitchen!");
        GameState.SetGameFlag("KitchenTouching");
        return true;
    }
}
