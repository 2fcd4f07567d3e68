/*
 * Base for potion recipes, which are kept as Spell abilities but are brewed rather than cast. Both
 * cast paths print the same refusal. Subclasses call CheckPotionSupplies at the start of their
 * brew logic to confirm the cauldron and the spoon.
 */
namespace LazyWizardGuide.Game.Spells
{
    using LazyWizardGuide.Game.Locations.Secondfloor.Items;
    using StorytellerEngine.GameEntities;
    using StorytellerEngine.GameEntities.Abilities;

    public abstract class PotionRecipe : Spell
    {
        public PotionRecipe(string internalId)
            : base(internalId)
        {
        }

        protected override bool OnCast()
        {
            Item.Say($"Potions need to be brewed and not cast.");
            return true; // <------
        }

        protected override bool OnCastOn(Item spellTarget)
        {
            Item.Say($"Potions need to be brewed and not cast.");
            return true; // <------
        }

        /// <summary>
        /// Checks the cauldron first, then the spoon, and reports only the first missing tool. When
        /// false comes back after the cauldron check, spoon is still null, so callers must only use
        /// the out values after true.
        /// </summary>
        protected bool CheckPotionSupplies(out Cauldron cauldron, out Item spoon)
        {
            cauldron = null;
            spoon = null;

            cauldron = this.GameState.Find<Cauldron>();
            // The player must be the direct Container. The tools are only looked up, never
            // consumed.
            if (cauldron.Container != this.GameState.Player)
            {
                Item.Say("You require a cauldron to brew potions.");
                return false; // <---------
            }

            spoon = this.GameState.Find<Item>("Spoon");
            if (spoon.Container != this.GameState.Player)
            {
                Item.Say("You require a spoon to brew potions.");
                return false; // <---------
            }

            return true; // <--------
        }
    }
}
