/*
 * Opening, eating and drinking the honey all lead to one refusal, whose wording depends on the
 * honey's container. If the container's InternalId is Teacup, the kitchen gnome objects and
 * KitchenHoney is flagged; anywhere else a plain narration is given. The helper always returns
 * true.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class Honey : Item
{
    public Honey(string internalId) : base(internalId)
    {
    }

    protected override bool OnOpen()
    {
        return ExplainWhyCannotInteractWithHoney();
    }

    protected override bool OnEat()
    {
        return ExplainWhyCannotInteractWithHoney();
    }

    protected override bool OnDrink()
    {
        return ExplainWhyCannotInteractWithHoney();
    }

    private bool ExplainWhyCannotInteractWithHoney()
    {
        if (Container.InternalId == "Teacup")
        {
            GameState.Find<KitchenGnome>().SayAsActor("Hands of the honey!!");
            GameState.SetGameFlag("KitchenHoney");
        }
        else
        {
            Say("That would just make everything sticky and yucky. Better leave the honey in the packet.");
        }

        return true;
    }
}
