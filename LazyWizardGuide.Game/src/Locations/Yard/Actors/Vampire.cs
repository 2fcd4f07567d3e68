/*
 * Runs the vampire encounter: BeginEvent sets Event_Vampire and arms an EatPlayer trigger with a
 * value of 5. When it fires, a player wearing the GarlicNecklace survives and the task is
 * completed through ProtectedAttack; otherwise FeedOnPlayer has the ExamJinn rescue the player and
 * gives back the NightMoss and BoneDust. Unsummon is a second way to complete the task. Every
 * outcome ends with StopEvent, which takes the vampire out of its location and clears the flag and
 * trigger. CompleteVampire uses Once so the reward is granted a single time.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;
using LazyWizardGuide.Game.Locations.InvisibleForest.Items;
using LazyWizardGuide.Game.Locations.Dungeons.Items;
using LazyWizardGuide.Game.Locations.Outside.Items;

namespace LazyWizardGuide.Game.Locations.Yard.Actors;
public class Vampire : Actor
{
    public Vampire(string internalId) : base(internalId)
    {
    }

    protected override void OnEvent(string name)
    {
        if (name == "EatPlayer")
        {
            // Protection is checked when the trigger fires, not when the event begins, so putting
            // the necklace on during the countdown is enough.
            if (IsPlayerProtected())
            {
                Say($"{TheDesc!.Capitalize()} makes a hissing noise as it opens its mouth and flashes the razor sharp fangs in there. Before you could even move, it jumps (or rather flies at you). As it recognizes the strong smell of garlic about you however, it stops.");
                SayAsActor("Ugh! Yuck! Garlic!");
                Say($"{TheDesc!.Capitalize()} then turns into a fine white mist and floats away.");
                ProtectedAttack();
            }
            else
            {
                Say($"{TheDesc!.Capitalize()} makes a hissing noise as it opens its mouth and flashes the razor sharp fangs in there. Before you could even move, it jumps (or rather flies at you), grabs you and then you feel a sharp pain in your neck. You die.");
                // The death text is only narrative; FeedOnPlayer hands the player to the ExamJinn
                // rescue and resets the encounter.
                FeedOnPlayer();
            }
        }
        else
        base.OnEvent(name);
    }

    public override void OnIdle()
    {
        base.OnIdle();
    }

    internal void BeginEvent()
    {
        GameState!.SetGameFlag("Event_Vampire");
        SetTrigger("EatPlayer", 5);
    }

    /// <summary>
    /// NightMoss and BoneDust are put back in the player's inventory so the encounter can be tried
    /// again.
    /// </summary>
    private void RestoreVampireSituation()
    {
        var nightMoss = GameState!.Find<NightMoss>();
        var boneDust = GameState!.Find<BoneDust>();
        GameState!.Player!.AddContent(nightMoss);
        GameState!.Player!.AddContent(boneDust);
        StopEvent();
        GameState!.SetGameFlag("Tried_Vampire");
     }

    private void StopEvent()
    {
        // Leaving the current location happens on every ending, rescue or success, so the vampire
        // is gone from the scene afterwards.
        LeaveCurrentLocation();
        GameState!.UnsetGameFlag("Event_Vampire");
        StopTrigger("EatPlayer");
    }

    public void FeedOnPlayer()
    {
        GameState!.Find<Locations.Groundfloor.Actors.ExamJinn>()!.RescuePlayer();
        RestoreVampireSituation();
    }

    public bool IsPlayerProtected()
    {
        var necklace = GameState!.Find<GarlicNecklace>();
        // Only wearing counts; carrying the necklace without wearing it does not protect the
        // player.
        return GameState!.Player!.IsWorn(necklace);
    }


    public void Unsummon()
    {
        StopEvent();
        // The id passed to CompleteVampire picks the achievement part: unsummon gives only
        // SURVIVEVAMPIRE.
        CompleteVampire("unsummon");
    }

    public void ProtectedAttack()
    {
        StopEvent();
        CompleteVampire("garlic");
    }

    private void CompleteVampire(string multipartId)
    {
        // Once keys on VampireNeutralized, so whichever of Unsummon or ProtectedAttack runs first
        // decides the achievement parts; the later one still stops the event but grants nothing.
        Once("VampireNeutralized", () =>
        {
            Say("{cyan}You just completed an exam task!{}");
            GameState!.AddScore(5);
            GameState!.SetGameFlag("Task5_Completed");
            GameState!.SetGameFlag("Completed_Vampire");
            GameState!.Achieve("SURVIVEVAMPIRE", multipartId);
            if (multipartId == "garlic")
            {
                // ONIONMAN is granted only on the garlic path.
                GameState!.Achieve("ONIONMAN", multipartId);
            }
        });
    }

}
