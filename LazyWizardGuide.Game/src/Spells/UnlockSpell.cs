/*
 * Spell that, cast on a closed and locked container, clears both states, sets the get-out-of-room
 * hint flags and adds score for two specific containers. Casting with no target only prints how to
 * use it. Without the red berry the cast fails, sets "Tried_RedBerry", and on a roll below 50 out
 * of 100 brings the examiner jinn into the player's room. The main entrance is always countered,
 * and the gargoyle speaks if the player is in the entrance hall. Once "KnowsAbout_RedBerry" is set
 * the berry is no longer consumed; before that, each successful unlock consumes it.
 */
using System;
using System.Linq;
using LazyWizardGuide.Game.Locations.Groundfloor;
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary.DSL;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Spells;

/// <summary>
/// Spell that clears the closed and locked states of a locked container, usually by consuming a red
/// berry.
/// </summary>
[Words("unlock, spell")]
public class UnlockSpell : Spell
{
    public UnlockSpell(string internalId) : base(internalId)
    {
        ShortDescription = "unlock spell";
        LongDescription =
            "A very basic spell that can get you through locked doors, chests or anything else that would " +
            "normally require a key. The {green}unlock spell{} can be used to unlock a lock. In order to cast " +
            "the spell, you require a {yellow}red berry{}. The berry is consumed during the casting. The spell " +
            "cannot open magical locks, nor can it get through protective spells that are intended to keep you out.";
    }

    public override string AbilityInListDescription => $"{{green}}{ShortDescription}{{}} - unlocked a locked door. " +
                                                       $"Requires: {{yellow}}red berry{{}}";

    protected override bool OnCast()
    {
        Say($"You need to cast {{green}}{this.TheDesc}{{}} on what you want to unlock.");
        
        return true;
    }

    protected override bool OnCastOn(Item indirectObject)
    {
        Item redBerry = GameState.Find<Item>("RedBerry");

        // The berry check comes first, so every targeted cast, even on a target that needs no
        // unlocking, fails without the berry.
        if (!GameState.Player.Contains(redBerry))
        {
            Say($"This spell requires a {{yellow}}red berry{{}}. Which you do not have.");
            GameState.SetGameFlag("Tried_RedBerry");
            
            // the Examiner is the one who usually has the berries
            if (GameState.Random.Next(100) < 50)
            {
                // 50% chance that Mr Jinn will appear

                Actor examiner = GameState.Find<ExamJinn>();
                // The jinn may appear here, but unlike the transfigure spell no hint flag is set;
                // "Tried_RedBerry" above is set whatever the roll.
                examiner.EnterNewLocation(GameState.Player.Location);
            }

            return true;
        }

        if (indirectObject is Container unlockable)
        {
            // Both the Locked and the Closed state are needed; an open locked container
            // counts as not needing unlocking.
            if (unlockable.HasState(ItemState.Locked) && unlockable.HasState(ItemState.Closed))
            {
                // Tested only after the lock check, so an unlocked main entrance gets the
                // does-not-require-unlocking message instead.
                if (unlockable.InternalId == "MainEntrance")
                {
                    // don't let the player get out of the castle
                    
                    Actor gargoyle = GameState.Find<Actor>("EntranceHallGargoyle");
                    EntranceHall entranceHall = GameState.Find<EntranceHall>();

                    // The player's location only changes the message; the door stays locked either
                    // way, and the berry is not consumed because the method returns before
                    // consumption.
                    if (GameState.Player.Location == entranceHall)
                    {
                        Say($"As you prepare your own spell, {gargoyle.TheDesc} casts a counter-spell against you.");
                        gargoyle.SayAsActor("No ... go ... outside. You ... exam.");
                        // "TriedToGoOutside" is set only when the counter-spell comes from the
                        // gargoyle with the player in the entrance hall.
                        GameState.SetGameFlag("TriedToGoOutside");
                    }
                    else
                    {
                        Say($"As you prepare your own spell, there is a low, rumbling, raspy voice from the other " +
                            $"side of the door. At the same time you feel a tightening sensation inside your head: " +
                            $"someone just cast a counter-spell against you. You failed to unlock the door.");
                    }
                    
                    return true;
                }
                
                if (GameState.HasGameFlag("KnowsAbout_RedBerry"))
                {
                    // don't consume the berry once the player knows where to get more
                    Once("RedBerry_Helper", () =>
                    {
                        // The notice runs inside Once under the key "RedBerry_Helper"; on this
                        // path no berry is consumed.
                        Say("{cyan}Since you already know how and where to get " +
                            $"another {redBerry.GetShortDescription()}, I will stop consuming them whenever you " +
                            "cast this spell. This is so you do not have to run to the herb house every single " +
                            $"time.{{}}\n$\n");
                    });
                }
                else
                {
                    // consume the berry while the player does not know where to get more
                    ConsumeSpellComponent(redBerry);
                }
                // The shine message and the state change happen on both berry paths.
                Say($"{unlockable.TheDesc.Capitalize()} shines in blue for a second, then you hear a loud click from the lock.");
                // Both states are cleared, so closing it again does not lock it.
                unlockable.UnsetState(ItemState.Closed | ItemState.Locked);
                // Every successful unlock, not only the first, sets the first get-out-of-room hint
                // and clears the _2 and _3 hint flags.
                GameState.SetGameFlag("Hint_GetOutOfRoom");
                GameState.UnsetGameFlag("Hint_GetOutOfRoom_2");
                GameState.UnsetGameFlag("Hint_GetOutOfRoom_3");

                // Matched by internal id, so only these two containers add score; each scoring
                // block runs inside Once under its own key.
                if (unlockable.InternalId == "ExamRoomDoor")
                {
                    Once("ExamRoomDoor_Unlocked", () =>
                    {
                        // The exam room door also grants the FIRSTSPELL achievement and sets
                        // "Task1_Completed" along with its point.
                        GameState.AddScore(1);
                        GameState.Achieve("FIRSTSPELL");
                        GameState.SetGameFlag("Task1_Completed");
                    });
                }
                else if (unlockable.InternalId == "PotionsCupboard")
                {
                    Once("PotionsCupboard_Unlocked", () =>
                    {
                        GameState.AddScore(1);
                    });
                }
            }
            else
            {
                // The berry is kept in this case.
                Say($"{unlockable.TheDesc.Capitalize()} does not require unlocking.");
            }

            return true;
        }

        // A non-container target reaches the base handling only after passing the berry check.
        return base.OnCastOn(indirectObject);
    }

    protected override void ExplainWhyCannotCastOn(Item spellTarget)
    {
        // Uses the same wording as the not-locked message above.
        Say($"{spellTarget.TheDesc.Capitalize()} does not require unlocking.");
    }
}
