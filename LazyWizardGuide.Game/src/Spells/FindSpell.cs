/*
 * Handles the find spell, which only does something when cast on an item. If the player has a
 * magnet, the target's type or internal id decides which lost item is conjured into the player's
 * inventory. Each reward path is guarded by a HasOccured check on the same key that the matching
 * helper passes to Once. A missing magnet sets Tried_FindSpell and stops, and any other targeted
 * cast sets Completed_FindSpell first, even when nothing turns up. Casting without a target only
 * prints a hint.
 */
namespace LazyWizardGuide.Game.Spells
{
    using LazyWizardGuide.Game.Locations.Dungeons.Items;
    using LazyWizardGuide.Game.Locations.Secondfloor.Items;
    using LazyWizardGuide.Game.Locations.Yard.Items;
    using StorytellerEngine.GameEntities;
    using StorytellerEngine.GameEntities.Abilities;
    using StorytellerEngine.GameLibrary.DSL;
    using System;

    [Words("find, spell")]
    [Words("find")]
    public class FindSpell : Spell
    {
        public FindSpell(string internalId)
            : base(internalId)
        {
            this.ShortDescription = "find spell";
            this.LongDescription = 
                "The {green}find spell{} is a bit complicated to pull off. It can be used to find a small or medium lost item. " +
                "The spell will not work on large items, like cupboards or tables or anything larger than a human. In order to cast the spell " +
                "you will need a {yellow}magnet{} (it is NOT consumed by the spell). The spell needs to be {yellow}cast{} on a piece or whole of " +
                "a similar item to be found. If there are no lost items that resemble the other item, nothing happens. And you need to know of the " +
                "lost items - you cannot just randomly make stuff appear by casting this spell.";
        }

        public override string AbilityInListDescription => $"{{green}}{this.ShortDescription}{{}} - find a lost item. Requires: {{yellow}}magnet{{}}, {{yellow}}similar item{{}}";

        protected override bool OnCast()
        {
            Item.Say($"You need to cast the {{green}}{this.TheDesc}{{}} on an item that is similar to the lost item you are trying to find.");
            return true; // <---------
        }

        protected override bool OnCastOn(Item onObject)
        {
            // The magnet is only checked with Contains and never removed, so it stays with the
            // player after every cast.
            var magnet = this.GameState.Find<Magnet>();
            if (!this.GameState.Player.Contains(magnet))
            {
                Item.Say($"This spell requires a {{yellow}}magnet{{}}. Which you do not have.");
                this.GameState.SetGameFlag("Tried_FindSpell");
                return true; // <---------
            }

            // This flag is set as soon as the magnet check passes and before the target is
            // examined, so a cast on an unrelated item still sets it.
            this.GameState.SetGameFlag("Completed_FindSpell");
            // Branches are tried in order and the first match returns. A target whose summon has
            // already happened drops through to the later checks and ends in the generic message.
            if (onObject is SmallRock && !this.HasOccured("SummonedMagicStone"))
            {
                this.FindLostRock();
                return true; // <--------
            }

            // The boots need both an OldBoots target and the KnowsAbout_ThomasBoots flag. Without
            // the flag, the cast falls through to the generic failure text.
            if (onObject is OldBoots && this.GameState.HasGameFlag("KnowsAbout_ThomasBoots") && !this.HasOccured("SummonedBootsOfThomas"))
            {
                this.FindBootsOfThomas();
                return true; // <--------
            }

            // Skeleton parts are matched by internal id rather than by type. Once
            // SummonedSmallBone has occurred, the inner check fails and control reaches the later
            // branches.
            if (onObject.InternalId == "Skeleton" || onObject.InternalId == "SkeletonWrist")
            {
                if (!this.HasOccured("SummonedSmallBone"))
                {
                    this.FindSmallBone();
                    return true; // <--------
                }
            }

            // A HugeRock gets its own failure text and records Tried_MagicRock. No item is
            // summoned.
            if (onObject is HugeRock)
            {
                this.GameState.SetGameFlag("Tried_MagicRock");
                Item.Say($"You say the magic words, wave your hand, but nothing happens. Probably there are no lost items that resemble {onObject.TheDesc}. Or maybe size does matter, and this rock is just too large?");
                return true; // <---------
            }

            Item.Say($"You say the magic words, wave your hand, but nothing happens. Probably there are no lost items that resemble {onObject.TheDesc}. (Or at least none that you know about.)");
            return true; // <--------
        }

        /// <summary>
        /// Passes the singular and plural verb forms to PluralHelper so that the sentence agrees
        /// with the summoned item.
        /// </summary>
        private string Appear(Item item) => item.PluralHelper("appears", "appear");

        /// <summary>
        /// The whole summon, including adding the boots and the point, sits inside Once under the
        /// key that OnCastOn checks.
        /// </summary>
        private void FindBootsOfThomas()
        {
            this.Once("SummonedBootsOfThomas", () =>
            {
                var boots = this.GameState.Find<BootsOfThomas>();
                this.GameState.Player.AddContent(boots);
                Item.Say($"Out of thin air {boots.TheDesc} {this.Appear(boots)}. You put {boots.ItOrThem} into your pocket.");
                this.GameState.AddScore(1);
            });
        }

        private void FindSmallBone()
        {
            this.Once("SummonedSmallBone", () =>
            {
                var bone = this.GameState.Find<SmallBone>();
                this.GameState.Player.AddContent(bone);
                Item.Say($"Out of thin air {bone.TheDesc} {this.Appear(bone)}. You put {bone.ItOrThem} into your pocket.");
                this.GameState.AddScore(1);
            });
        }

        /// <summary>
        /// Unlike the other helpers, this one adds and announces the rock outside Once. Only the
        /// exam reward runs inside Once: 5 points, the Task2_Completed and Completed_MagicRock
        /// flags, and the ACT2 global event. OnCastOn only calls this while SummonedMagicStone has
        /// not occurred.
        /// </summary>
        private void FindLostRock()
        {
            var rock = this.GameState.Find<MagicRock>();
            this.GameState.Player.AddContent(rock);
            Item.Say($"Out of thin air {rock.TheDesc} {this.Appear(rock)}. You put {rock.ItOrThem} into your pocket.");
            this.Once("SummonedMagicStone", () =>
            {
                Item.Say("{cyan}You just completed an exam task!{}");
                this.GameState.AddScore(5);
                this.GameState.SetGameFlag("Task2_Completed");
                this.GameState.SetGameFlag("Completed_MagicRock");
                this.GameState.TriggerGlobalEvent("ACT2");
            });
        }
    }
}
