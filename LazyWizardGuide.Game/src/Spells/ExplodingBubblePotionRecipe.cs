/*
 * Brews the exploding bubble potion. It first runs the cauldron and spoon check from PotionRecipe,
 * then requires soap and the blue mushroom to be carried directly by the player. Both ingredients
 * are consumed, the cauldron is set down in the current location and swapped for the cauldron
 * holding the potion, and that cauldron's explosion countdown is started. Learning the recipe sets
 * KnowsAbout_BlueMushroom before the base learn logic runs, and the PotionRecipe base refuses any
 * cast.
 */
namespace LazyWizardGuide.Game.Spells
{
    using LazyWizardGuide.Game.Locations.Groundfloor.Items;
    using LazyWizardGuide.Game.Locations.Secondfloor.Items;
    using LazyWizardGuide.Game.Locations.Yard.Items;
    using StorytellerEngine.GameEntities;
    using StorytellerEngine.GameLibrary.DSL;

    [Words("exploding explosive bubble bubbles potion, recipe")]
    public class ExplodingBubblePotionRecipe : PotionRecipe
    {
        public ExplodingBubblePotionRecipe(string internalId)
            : base(internalId)
        {
            this.ShortDescription = "exploding bubble potion recipe";
            this.LongDescription = 
                "The {green}exploding bubble potion{} is dark green in colour and will produce translucent " +
                "/ rainbow like giant bubbles. These bubbles will explode on impact. Be warned, the potion " +
                "can generate lots of bubbles which spread around the cauldron, and unless controlled somehow " +
                "will pose a risk to the person brewing the potion. You will need a piece of {yellow}soap{} and " +
                "some {yellow}blue mushroom{} to brew this potion.";
        }

        public override string AbilityInListDescription => $"{{green}}{this.ShortDescription}{{}} - exploding bubbles potion. Requires: {{yellow}}soap{{}} and {{yellow}}blue mushroom{{}}";

        protected override bool OnLearn()
        {
            this.GameState.SetGameFlag("KnowsAbout_BlueMushroom");
            return base.OnLearn();
        }

        protected override bool OnBrew()
        {
            // CheckPotionSupplies has already printed which tool is missing, so this path only
            // returns. The out values are not used here, because spoon can still be null when the
            // check fails.
            if (!this.CheckPotionSupplies(out var cauldron, out var spoon))
            {
                return true; // <--------
            }

            var soap = this.GameState.Find<Item>("SoapBar");
            var blueMushroom = this.GameState.Find<BlueMushroom>();
            // The player must be the direct Container of both ingredients. If either is missing,
            // one message names both and nothing is removed.
            if (soap.Container != this.GameState.Player || blueMushroom.Container != this.GameState.Player)
            {
                Item.Say($"You require {{yellow}}{soap.ADesc}{{}} and {{yellow}}{blueMushroom.ADesc}{{}} to brew {this.TheDesc}.");
                return true; // <-------
            }

            Item.Say($"You put {cauldron.TheDesc} on the ground, add {soap.TheDesc} and {blueMushroom.TheDesc}, and start stirring with {spoon.TheDesc}.");
            Item.Say("A few seconds pass, and colourful bubbles start to form from the potion, lift into the air and float around.");
            // The cauldron leaves the player's inventory before the swap. It therefore sits in the
            // room, matching the narration, when SwapItems replaces it with the potion-filled
            // cauldron.
            this.GameState.Player.Location.AddContent(cauldron);
            this.GameState.RemoveItem(soap);
            this.GameState.RemoveItem(blueMushroom);

            // The cauldron with the potion is looked up by type, not created here.
            var cauldronWithPotion = this.GameState.Find<CauldronWithExplodingPotion>();
            this.GameState.SwapItems(cauldron, cauldronWithPotion);
            // The event flag is set before the countdown starts, so the flag is already in place
            // once the countdown is running.
            this.GameState.SetGameFlag("Event_ExplodingBubblePotion");
            cauldronWithPotion.BeginExplosionCountdown();
            return true; // <---------
        }
    }
}
