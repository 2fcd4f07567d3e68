/*
 * Makes the yard cat refuse to be picked up or touched with an object, and purr when it is petted
 * or touched by hand. OnTouch goes through OnPet and OnPetWith goes through OnTouchWith, so each
 * pair always shares one response. Every handler returns true, which reports the action as
 * handled.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Yard.Actors;
public class Cat : WanderingActor
{
    public Cat(string internalId) : base(internalId)
    {
    }

    protected override void OnEvent(string name)
    {
        base.OnEvent(name);
    }

    protected override bool OnPet()
    {
        Say($"You pet {TheDesc!}. {ItOrThem} rubs itself to your leg.");
        SayAsActor("Purr purr purr!");
        return true;
    }

    /// <summary>
    /// Petting with an item goes through OnTouchWith, so the cat always backs away from any held
    /// object.
    /// </summary>
    protected override bool OnPetWith(Item withObject)
    {
        return OnTouchWith(withObject);
    }

    protected override bool OnTouch()
    {
        return OnPet();
    }

    /// <summary>
    /// Returning true reports the take as handled, so the cat stays where it is and is never added
    /// to the inventory.
    /// </summary>
    protected override bool OnTake()
    {
        Say($"{TheDesc!.Capitalize()} quickly jumps away as you try to grab it.");
        return true;
    }

    protected override bool OnTouchWith(Item withObject)
    {
        // In this interpolated string the doubled braces print as single braces, giving the
        // engine's white colour markup.
        Say($"As you try to move closer to {TheDesc!} with {withObject.TheDesc!}, the cat jumps backwards. It's eyes say {{white}}Not today mister!{{}}");
        return true;
    }

    public override void OnIdle()
    {
        base.OnIdle();
    }
}
