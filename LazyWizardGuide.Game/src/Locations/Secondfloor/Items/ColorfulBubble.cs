/*
 * Bubbles that kill the player on touch. Explode has the exam jinn rescue the player and then
 * resets the cauldron scene; the cauldron's Explode event uses it too.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items; 

public class ColorfulBubble: Prop {

    public ColorfulBubble(string internalId) : base(internalId) {
    }

    protected override bool OnTake() {
        Say("As you touch " + TheDesc + ", they explode. You die.");
        Explode();
        return true;
    }

    public void Explode() {
        var examJinn = GameState.Find<ExamJinn>();
        examJinn.RescuePlayer();

        var cauldron = GameState.Find<CauldronWithExplodingPotion>();
        cauldron.RestoreCauldronSituation();
    }
}
