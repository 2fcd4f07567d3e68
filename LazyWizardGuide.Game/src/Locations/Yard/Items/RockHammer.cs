/*
 * Rock hammer item whose pickup sets "Completed_RockHammer" after the base pickup handling runs.
 * Its use-on command dispatches by target type. The huge rock gets the shared hit routine, the
 * magical runes are broken, the entrance gargoyle is refused with a message, and the magic window
 * gets TryBreakWindow. Any other target goes to the base class.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameLibrary.DSL;

namespace LazyWizardGuide.Game.Locations.Yard.Items;

public class RockHammer : Item
{
    public RockHammer(string internalId) : base(internalId)
    {
    }

    protected override void ItemPickedUp(bool announce = true)
    {
        base.ItemPickedUp(announce);

        GameState.SetGameFlag("Completed_RockHammer");
    }

    protected override bool OnUseOn(Item onObject)
    {
        if (onObject is HugeRock rock)
        {
            // The hammer hands itself to the rock so the outcome matches attacking or breaking the
            // rock with it.
            return rock.HitHugeRockWithRockHammer(this);
        }
        
        if (onObject is Groundfloor.Items.MagicalRunes magicalRunes)
        {
            magicalRunes.BreakRunes();
            return true;
        }

        if (onObject is Groundfloor.Actors.EntranceHallGargoyle)
        {
            Say($"Why would you want to destroy {onObject.TheDesc}? It is fine looking statue!");
            return true;
        }
        
        if (onObject is Secondfloor.Items.MagicWindow magicWindow)
        {
            magicWindow.TryBreakWindow();
            return true;
        }

        return base.OnUseOn(onObject);
    }
}
