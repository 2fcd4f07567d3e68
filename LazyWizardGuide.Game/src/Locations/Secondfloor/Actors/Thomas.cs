/*
 * An actor who cannot be woken and who takes back his red leather boots as a quest hand-in,
 * updating game flags and score that other items read.
 */
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Actors;

public class Thomas: Actor {

    public Thomas(string internalId) : base(internalId) {
    }

    public override string TheDesc {
        get => ShortDescription;
    }

    protected override bool CanBeWoken() {
        return false;
    }

    protected override void OnEvent(string name) {
        base.OnEvent(name);
    }

    public override void OnIdle() {
        base.OnIdle();
    }
    
    public override void Accept(Item item) {
        if (item is BootsOfThomas) {
            // Swaps the known-about flag for the completed flag. Cauldron checks
            // Completed_ThomasBoots both to allow taking the cauldron and to award TEAMPLAYER.
            GameState.UnsetGameFlag(GameFlags.KnowsAbout_ThomasBoots);
            GameState.SetGameFlag(GameFlags.Completed_ThomasBoots);
            SayAsActor("Wow, you found my boots! Thanks!", false);
            GameState.AddScore(2);
            item.Container.RemoveContent(item);
        } else {
            base.Accept(item);
        }
    }

    public override bool CanAccept(Item? item) {
        // Kept in step with Accept, which handles boots itself; any other item follows the base
        // rules.
        if (item is BootsOfThomas) {
            return true;
        }
        return base.CanAccept(item);
    }
}
