/*
 * Summons the vampire into the player's location when cast without a target. Night moss and bone
 * dust must both be in the player's possession. They are removed from the player, then the vampire
 * is moved in and its event begins. Learning the spell sets KnowsAbout_NightMoss before the base
 * learn logic, and a targeted cast is left to the base Spell.
 */
namespace LazyWizardGuide.Game.Spells
{
    using LazyWizardGuide.Game.Locations.Dungeons.Items;
    using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
    using LazyWizardGuide.Game.Locations.InvisibleForest.Items;
    using LazyWizardGuide.Game.Locations.Yard.Actors;
    using StorytellerEngine.GameEntities;
    using StorytellerEngine.GameEntities.Abilities;
    using StorytellerEngine.GameLibrary.DSL;

    [Words("summon vampire, spell")]
    public class SummonVampireSpell : Spell
    {
        public SummonVampireSpell(string internalId)
            : base(internalId)
        {
            this.ShortDescription = "summon vampire spell";
            this.LongDescription =
                "The {green}summon vampire spell{} can be used to summon a vampire. It requires {yellow}night moss{} and " +
                "{yellow}bone dust{}. Both are consumed by the spell. Please make sure to read up on vampires separately " +
                "before casting this spell.";
        }

        public override string AbilityInListDescription => $"{{green}}{this.ShortDescription}{{}} - summon a vampire. Requires: {{yellow}}night moss{{}} and {{yellow}}bonedust{{}}";

        protected override bool OnCast()
        {
            var nightMoss = this.GameState.Find<NightMoss>();
            var boneDust = this.GameState.Find<BoneDust>();
            // If either component is missing, nothing is removed.
            if (!this.GameState.Player.Contains(nightMoss) || !this.GameState.Player.Contains(boneDust))
            {
                Item.Say("This spell requires {yellow}bonedust{} and {yellow}nightmoss{}.");
                // On a failed cast, the ExamJinn is moved into the player's location when
                // Next(100) returns below 50. For a System.Random-style generator that is 50 of
                // the 100 values from 0 to 99, so half the failed casts.
                if (this.GameState.Random.Next(100) < 50)
                {
                    var jinn = this.GameState.Find<ExamJinn>();
                    jinn.EnterNewLocation(this.GameState.Player.Location);
                }

                return true; // <------
            }

            // Both components are taken from the player with RemoveContent, whereas the potion
            // recipes use GameState.RemoveItem.
            this.GameState.Player.RemoveContent(nightMoss);
            this.GameState.Player.RemoveContent(boneDust);
            var vampire = this.GameState.Find<Vampire>();
            Item.Say($"You mutter the words. A cold chill runs through your back as an icy wind blows out of nowhere. There is a whooshing sound of flapping wings.");
            // The vampire is placed at the player's location before BeginEvent, so the event
            // starts with the vampire already present.
            vampire.EnterNewLocation(this.GameState.Player.Location);
            vampire.BeginEvent();
            return true; // <--------
        }

        protected override bool OnCastOn(Item indirectObject)
        {
            // Only delegates to the base Spell, so a targeted cast does nothing specific to this
            // spell.
            return base.OnCastOn(indirectObject);
        }

        protected override bool OnLearn()
        {
            this.GameState.SetGameFlag("KnowsAbout_NightMoss");
            return base.OnLearn();
        }
    }
}
