/*
 * Spell that sends away summoned beings when cast on them while the player holds the bit of sand.
 * The sand check comes first, so every targeted cast without sand fails with only a message.
 * Targets are tested in order. The ghost consumes the sand, sets "Completed_Ghost" and triggers
 * the global "ACT1" event. The vampire consumes the sand, prints its fade-out and is unsummoned.
 * Any other actor is told it is not summoned and keeps the sand, and anything else goes to the
 * base handling. Casting with no target only explains the usage.
 */
using System;
using System.Linq;
using LazyWizardGuide.Game.Locations.Dungeons.Items;
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using LazyWizardGuide.Game.Locations.Yard.Actors;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary.DSL;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Spells;

[Words("unsummon, spell")]
public class UnsummonSpell : Spell
{
    public UnsummonSpell(string internalId) : base(internalId)
    {
        ShortDescription = "unsummon spell";
        LongDescription =
            "The {green}unsummon spell{} can be used to unsummon (send away) a summoned entity. This might " +
            "be the case when the summoned entity is no longer needed or in case it poses a danger to the " +
            "surroundings. The entity need not be summoned by you for you to be able to send it away. So you " +
            "can unsummon entities summoned by other wizards. But the spell will not send away entities or " +
            "creatures that were not summoned (walked to your place, for example). The spell requires {yellow}sand{}. " +
            "The sand is consumed during the casting.";
    }

    public override string AbilityInListDescription => $"{{green}}{ShortDescription}{{}} - unsummon a summoned " +
                                                       $"entity. Requires: {{yellow}}sand{{}}";

    protected override bool OnCast()
    {
        Say($"You need to cast the {{green}}{this.TheDesc}{{}} on someone. Try to {{yellow}}cast unsummon on " +
            $"someone{{}} - and that someone needs to be a summoned entity.");
        return true;
    }

    protected override bool OnCastOn(Item indirectObject)
    {
        // Found by type, not by id as the berries are.
        BitOfSand sand = GameState.Find<BitOfSand>();
        
        if (!GameState.Player.Contains(sand))
        {
            Say($"This spell requires a {{yellow}}sand{{}}. Which you do not have.");
            return true;
        }
        
        if (indirectObject is Ghost)
        {
            // This branch prints nothing itself; the sand is consumed before the flag and the
            // global event.
            ConsumeSpellComponent(sand);
            GameState.SetGameFlag("Completed_Ghost");
            GameState.TriggerGlobalEvent("ACT1");
            return true;
        }
        
        // Order matters: the general Actor test below would match any actor, so the summoned types
        // are checked above it.
        if (indirectObject is Vampire vampire)
        {
            ConsumeSpellComponent(sand);
            Say($"You mumble the words of {this.TheDesc}. As you say the last syllable, you notice the vampire " +
                $"starting to fade out of existence. Then there is a large bang, a puff of smoke and the vampire is " +
                $"no more.");
            // The sand is consumed and the message printed before Unsummon runs.
            vampire.Unsummon();
            return true;
        }

        if (indirectObject is Actor actor)
        {
            // No sand is consumed for an actor that is not summoned.
            Say($"{actor.TheDesc.Capitalize()} is not a summoned entity. So unsummon has no effect.");
            return true;
        }

        return base.OnCastOn(indirectObject);
    }
}
