/*
 * Every attempt to cut the rosebush with the gardening scissors ends in TriesToCutRose, which only
 * prints a warning, so the bush is never cut. A plain cut checks whether the player has the
 * scissors. The with-forms check the named tool and otherwise defer to the base handlers.
 */
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Outside.Items;

public class Rosebush : Prop
{
    public Rosebush(string internalId) : base(internalId)
    {
    }

    protected override bool OnCut()
    {
        // Without scissors the thorns refusal is printed instead, and true is returned either way.
        if (GameState.DoesPlayerHave<GardeningScissors>())
        {
            TriesToCutRose();
            return true;
        }
            
        Say("Your bare hands would just end up being cut by the thorns. Rather not do it.");
        return true;
    }

    protected override bool OnCutWith(Item withObject)
    {
        if (withObject is GardeningScissors)
        {
            TriesToCutRose();
            return true;
        }

        return base.OnCutWith(withObject);
    }

    protected override bool OnCutOffWith(Item withObject)
    {
        if (withObject is GardeningScissors)
        {
            TriesToCutRose();
            return true;
        }
            
        return base.OnCutOffWith(withObject);
    }

    public void TriesToCutRose()
    {
        Say($"As you approach {TheDesc} with the scissors, you hear a strange whispering voice. The bush starts to stir and move around, and the thorns are turning towards you in a very agressive way. Best leave the rosebush alone.");
    }
}
