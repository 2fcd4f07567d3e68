/*
 * Brews the see invisibility potion. After the shared cauldron and spoon check, the mirror and
 * vinegar must both be carried directly by the player. Both are removed from the game, the potion
 * item is added to the player's inventory, and two score points are awarded. Learning the recipe
 * sets KnowsAbout_Vinegar before the base learn logic runs.
 */
namespace LazyWizardGuide.Game.Spells
{
    using LazyWizardGuide.Game.Locations.Groundfloor.Items;
    using LazyWizardGuide.Game.Locations.Secondfloor.Items;
    using StorytellerEngine.GameEntities;
    using StorytellerEngine.GameEntities.Abilities;
    using StorytellerEngine.GameLibrary.DSL;

    [Words("see invisibility potion, recipe")]
    internal class SeeInvisibilityPotionRecipe : PotionRecipe
    {
        public SeeInvisibilityPotionRecipe(string internalId)
            : base(internalId)
        {
            this.ShortDescription = "see invisibility potion recipe";
            this.LongDescription = 
                "The {green}see invisibility potion{} is a colorless and odorless potion. When drank, the user will be able to " +
                "see anything that is normally invisibile. You will need {yellow}vinegar{} and a " +
                "{yellow}mirror{} to brew this potion.";
        }

        public override string AbilityInListDescription => $"{{green}}{this.ShortDescription}{{}} - see invisibility potion. Requires: {{yellow}}vinegar{{}} and a {{yellow}}mirror{{}}";

        protected override bool OnLearn()
        {
            this.GameState.SetGameFlag("KnowsAbout_Vinegar");
            return base.OnLearn();
        }

        protected override bool OnBrew()
        {
            if (!this.CheckPotionSupplies(out var cauldron, out var spoon))
            {
                // CheckPotionSupplies has already printed which tool is missing, so nothing more
                // is said here.
                return true; // <--------
            }

            var mirror = this.GameState.Find<Mirror>();
            var vinegar = this.GameState.Find<Vinegar>();
            // If either ingredient is missing, one message names both and nothing is removed.
            if (mirror.Container != this.GameState.Player || vinegar.Container != this.GameState.Player)
            {
                Item.Say($"You require a {{yellow}}mirror{{}} and {{yellow}}vinegar{{}} to brew {this.TheDesc}.");
                return true; // <-------
            }

            Item.Say($"You put {cauldron.TheDesc} on the ground, add {vinegar.TheDesc} and {mirror.TheDesc}, and start stirring with {spoon.TheDesc}. It only takes a minute, and your potion is ready!");
            // Only the two ingredients are removed. Unlike the exploding potion, the cauldron is
            // neither set down nor swapped, and it stays with the player.
            this.GameState.RemoveItem(vinegar);
            this.GameState.RemoveItem(mirror);
            // The potion is looked up by type and placed directly into the player's contents.
            var potion = this.GameState.Find<SeeInvisibilityPotion>();
            this.GameState.Player.AddContent(potion);
            Item.Say($"[You now have {{white}}{potion.ADesc}{{}} with you]");
            this.GameState.AddScore(2);
            return true; // <------
        }
    }
}
