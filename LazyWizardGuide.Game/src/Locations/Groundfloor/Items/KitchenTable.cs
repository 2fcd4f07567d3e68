/*
 * Decides what may be taken off the kitchen table: the Teacup only once TeaOrdered is set,
 * anything else freely. ExplainWhyCannotRemove has the gnome object, with a teacup line that flags
 * KitchenTeacup or a general line that flags KitchenTouching.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.CommonItems;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class KitchenTable : Table
{
    public KitchenTable(string internalId) : base(internalId)
    {
    }

    public override bool CanRemoveContent(Item item)
    {
        if (item.InternalId == "Teacup")
        {
            // Until the tea is ordered this returns false for the teacup, and the explanation
            // below then names teacups.
            return GameState.HasGameFlag("TeaOrdered");
        }
            
        return true;
    }

    public override void ExplainWhyCannotRemove(Item item)
    {
        var gnome = GameState.Find<KitchenGnome>();
        if (item.InternalId == "Teacup")
        {
            gnome.SayAsActor("Students have no need to touch teacups! Those are for teachers only!");
            GameState.SetGameFlag("KitchenTeacup");
        }
        else
        {
            gnome.SayAsActor("No touching in my kitchen!");
            GameState.SetGameFlag("KitchenTouching");
        }
    }
}
