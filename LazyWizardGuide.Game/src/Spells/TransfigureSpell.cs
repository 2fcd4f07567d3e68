/*
 * Spell that turns the cat into the troll when cast on it while the player carries the green
 * berry. Without the berry the cast fails; on a roll below 50 out of 100, the examiner jinn moves
 * into the player's room and "Hint_GreenBerry" is set. With the berry, a non-cat target gets a
 * refusal and the berry is kept. A cat target consumes the berry, swaps the cat for the troll and
 * starts the troll's event. Learning the spell sets "KnowsAbout_GreenBerry".
 */
using System;
using System.Linq;
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using LazyWizardGuide.Game.Locations.Yard.Actors;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary.DSL;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Spells;

[Words("transfigure cat, spell")]
public class TransfigureSpell : Spell
{
    public TransfigureSpell(string internalId) : base(internalId)
    {
        ShortDescription = "transfigure spell";
        LongDescription = "The {green}transfigure (cat into troll) spell{} can be used to transform a regular cat into " +
                          "a troll. It requires a {yellow}green berry{}, which is consumed by the spell. Please " +
                          "make sure to read up on trolls separately before casting this spell.";
    }

    public override string AbilityInListDescription => $"{{green}}{ShortDescription}{{}} - transfigure " +
                                                       $"(cat into troll). Requires: {{yellow}}green berry{{}}";

    protected override bool OnCastOn(Item indirectObject)
    {
        // Looked up by the id "GreenBerry" on every cast; the berry counts only if the player
        // contains it.
        Item greenBerry = GameState.Find<Item>("GreenBerry");

        if (!GameState.Player.Contains(greenBerry))
        {
            Say($"This spell requires a {{yellow}}green berry{{}}. Which you do not have.");
            // the Examiner is the one who usually has the berries
            if (GameState.Random.Next(100) < 50)
            {
                // 50% chance that Mr Jinn will appear

                Actor examiner = GameState.Find<ExamJinn>();
                examiner.EnterNewLocation(GameState.Player.Location);
                // The hint flag is set only when the jinn actually appears.
                GameState.SetGameFlag("Hint_GreenBerry");
            }

            return true;
        }

        if (indirectObject is Cat cat)
        {
            // This is the "correct" answer, consume the berry and swap the cat for the troll

            GameState.Player.RemoveContent(greenBerry);
            Troll troll = GameState.Find<Troll>();
            // The berry is already gone from the player before the swap; SwapItems receives the
            // cat first and the troll second.
            GameState.SwapItems(cat, troll);

            Say($"As you say the words for {TheDesc}, {cat.TheDesc} starts to grow immediately. It just takes a " +
                $"few seconds, and it is no longer a cat, but a ferocious troll!");

            // The troll's event starts only after the transformation message has been printed.
            troll.BeginEvent();
        }
        else
        {
            Say("This spell can only be cast on felines.");
        }

        return true;
    }
    
    protected override bool OnLearn()
    {
        GameState.SetGameFlag("KnowsAbout_GreenBerry");
        
        // The flag is set before the base learn handling, and the base result is returned
        // unchanged.
        return base.OnLearn();
    }
}
