/*
 * Runs the troll encounter: BeginEvent sets the Event_Troll flag and arms an EatPlayer trigger
 * with a value of 5. Giving a BLTSandwich before it fires calls TrollNeutralized, which stops the
 * event and, through Once, awards the exam task a single time. If the trigger fires first,
 * EatPlayer has the ExamJinn rescue the player and RestoreTrollSituation gives back the GreenBerry
 * herb, swaps the troll back for the cat and sets Tried_Troll. A TurnBackToCat event swaps back to
 * the cat without any outcome flags.
 */
using System.Linq;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;
using LazyWizardGuide.Game.Locations.Groundfloor.Items;
using LazyWizardGuide.Game.Spells;

namespace LazyWizardGuide.Game.Locations.Yard.Actors;
public class Troll : Actor
{
    public Troll(string internalId) : base(internalId)
    {
    }

    public override bool CanAccept(Item item)
    {
        // Only sandwiches are accepted on top of what the base Actor accepts; CanAccept has to
        // allow an item before Accept is reached.
        if (item is BLTSandwich)
            return true;
        return base.CanAccept(item);
    }

    public override void Accept(Item item)
    {
        if (item is BLTSandwich bltSandwich)
        {
            AddContent(bltSandwich);
            Say($"{TheDesc!.Capitalize()} takes {bltSandwich.TheDesc!} from you and starts eating.");
            SayAsActor("Yummy!");
            // The sandwich is kept as the troll's content, and the string passed on becomes the
            // part id for the SURVIVETROLL achievement.
            TrollNeutralized("sandwich");
        }
        base.Accept(item);

    }

    protected override void OnEvent(string name)
    {
        switch (name)
        {
            case "EatPlayer":
                {
                    Say($"{TheDesc!.Capitalize()} finally seems to make up its mind. {ItOrThem!.Capitalize()} jumps on you, grabs you and snaps your back into two, before proceeding to feed on you. You die.");
                    EatPlayer();
                }
                break;
            case "TurnBackToCat":
                {
                    var cat = GameState!.Find<Cat>();
                    // SwapItems exchanges the troll and cat, so afterwards the cat has the troll's
                    // place; the message is shown only if the player is where the cat now is.
                    GameState!.SwapItems(this, cat);
                    if (GameState.Player!.Location == cat!.Location)
                        Say($"With a puff of smoke {TheDesc!} turns back into {cat!.ADesc}.");
                }
                break;
            default:
                base.OnEvent(name);
                break;
        }
    }

    public override void OnIdle()
    {
        base.OnIdle();
    }

    internal void BeginEvent()
    {
        GameState!.SetGameFlag("Event_Troll");
        SetTrigger("EatPlayer", 5);
    }

    /// <summary>
    /// StopEvent runs first so the pending EatPlayer trigger cannot fire after the scene has been
    /// reset.
    /// </summary>
    private void RestoreTrollSituation()
    {
        StopEvent();
        // The GreenBerry herb is given back to the player so the encounter can be tried again.
        var berry = GameState!.Find<MagicalHerb>("GreenBerry");
        GameState!.Player!.AddContent(berry);
        var cat = GameState!.Find<Cat>();
        GameState!.SwapItems(this, cat);
        GameState!.SetGameFlag("Tried_Troll");
    }

    private void StopEvent()
    {
        GameState!.UnsetGameFlag("Event_Troll");
        StopTrigger("EatPlayer");
    }

    public void TrollNeutralized(string multipartId)
    {
        StopEvent();
        // Once keys on TrollNeutralized, so the score of 5 and the flags are granted only the
        // first time, even if a second sandwich is given.
        Once("TrollNeutralized", () =>
        {
            Say("{cyan}You just completed an exam task!{}");
            GameState!.AddScore(5);
            GameState!.SetGameFlag("Task4_Completed");
            GameState!.SetGameFlag("Completed_Troll");
            GameState!.Achieve("SURVIVETROLL", multipartId);
        });
    }

    /// <summary>
    /// The troll can never be woken.
    /// </summary>
    protected override bool CanBeWoken()
    {
        return false;
    }

    public void EatPlayer()
    {
        // The jinn rescue comes before the reset, so the player is dealt with before the troll is
        // swapped back to the cat.
        GameState!.Find<Locations.Groundfloor.Actors.ExamJinn>()!.RescuePlayer();
        RestoreTrollSituation();
    }

}
