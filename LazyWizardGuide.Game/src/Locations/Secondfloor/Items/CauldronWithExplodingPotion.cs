/*
 * A cauldron variant that drives a timed bubble hazard: BeginExplosionCountdown starts a Bubbles
 * daemon and an Explode trigger, and OnEvent handles both. On a Bubbles event the hazard ends in
 * success if a working fan is with the player. The Explode event kills the player through
 * ColorfulBubble.Explode, which rescues them and calls RestoreCauldronSituation to reset items and
 * timers.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using LazyWizardGuide.Game.Locations.Yard.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items;

public class CauldronWithExplodingPotion: Cauldron {
    
    public CauldronWithExplodingPotion(string internalId) : base(internalId) {
    }

    protected override void OnEvent(string name) {
        switch (name) {
            case "Bubbles":
                // Survival is checked on each Bubbles event, so a running fan brought in before
                // Explode fires still wins.
                if (CheckIfPlayerSurvives()) {
                    CompleteExplosiveBubblePuzzle();
                } else {
                    Say("The colourful bubbles float randomly around you. You try not to touch them.");
                }
                break;
            case "Explode":
                Say("As one of the colourful bubbles touches you, it explodes. You die.");
                GameState.Find<ColorfulBubble>().Explode();
                break;
            default:
                base.OnEvent(name);
                break;
        }
    }

    /// <summary>
    /// Restore the game situation after the player has been rescued.
    /// </summary>
    public void RestoreCauldronSituation() {
        // Puts the plain cauldron back in place of this one and into the player's inventory, then
        // returns the soap bar and blue mushroom.
        var caldron = GameState.Find<Cauldron>();
        GameState.SwapItems(this, caldron);
        GameState.Player.AddContent(caldron, add: true);

        GameState.UnsetGameFlag(GameFlags.Event_ExplodingBubblePotion);
        var soapBar = GameState.Find<Item>("SoapBar");
        var blueMushroom = GameState.Find<BlueMushroom>();
        GameState.Player.AddContent(soapBar, add: true);
        GameState.Player.AddContent(blueMushroom, add: true);

        // Stopping both timers keeps a leftover Explode or Bubbles event from firing after the
        // reset.
        StopTrigger("Explode");
        KillDaemon("Bubbles");
    }

    /// <summary>
    /// Bubbles will explode after a timer for killing the player.
    /// </summary>
    public void BeginExplosionCountdown() {
        // These names must match the OnEvent cases; any other name would fall through to the base
        // handler.
        SetDaemon("Bubbles", 1);
        SetTrigger("Explode", 5);
    }

    private bool CheckIfPlayerSurvives() {
        var fan = GameState.Find<BatteryPoweredFan>();
        if (!fan.IsWorking) {
            return false;
        }
        // A working fan counts when its container is the player's current room or when the player
        // carries it.
        if (fan.Container == GameState.Player.Location) {
            return true;
        }
        if (GameState.Player.IsCarrying(fan)) {
            return true;
        }
        return false;
    }

    private void CompleteExplosiveBubblePuzzle() {
        // The timers are stopped before the outcome text, so an Explode event cannot follow a
        // success.
        GameState.UnsetGameFlag(GameFlags.Event_ExplodingBubblePotion);
        StopTrigger("Explode");
        KillDaemon("Bubbles");

        var fan = GameState.Find<BatteryPoweredFan>();
        var cauldron = GameState.Find<CauldronWithExplodingPotion>();
        var meltedCauldron = GameState.Find<Prop>("MeltedCauldron");
        Say($"{fan.TheDesc.Capitalize()} blows the bubbles away from you. The bubbles and the potion in {cauldron.TheDesc} start to emit strange fumes and then a huge explosion rocks the room.");
        // Once limits the 5 points, the Task3 flag and the ACT2 global event to the first success.
        Once("SurvivedExplosiveBubbles", () => {
            Say("{cyan}You just completed an exam task!{}");
            GameState.AddScore(5);
            GameState.SetGameFlag(GameFlags.Task3_Completed);
            GameState.TriggerGlobalEvent("ACT2");
        });
        GameState.SwapItems(cauldron, meltedCauldron);
        Say("The bubbles are now gone, and cauldron seems to have melted into an unusable pile of pewter.");
    }
}
