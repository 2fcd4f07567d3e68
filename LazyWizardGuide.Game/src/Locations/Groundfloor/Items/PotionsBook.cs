/*
 * Reading prints the potions guide, closing with a "----" divider, on every read. Under the
 * ReadPotionsBook key passed to Once, it teaches the exploding bubble and see invisibility recipes
 * and adds 2 points. That block runs before the divider is printed.
 */
using LazyWizardGuide.Game.Spells;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class PotionsBook : Book
{
    public PotionsBook(string internalId) : base(internalId)
    {
    }

    protected override bool OnRead()
    {
        Say("#The Potions Book");

        Say("Welcome to the wonderful world of potions! Potion brewing is a complex art, but the dedicated student will be sure to master it with this essential guide.");

        Say("You will need a cauldron (pewter is preferred) to create your potion in. We recommend the so-called standard cauldron, which is self-heating, and so much more convenient. You will require a large spoon (to stir the potion with). Before brewing, place cauldron on floor (or other surface)");

        Say("You also require the exact ingredients specified in the recipe. When you have everything, you can then {yellow}brew{} the potion.");

        Say("When the potion is ready, there are two things that can happen. Either a drinkable potion is produced, in which case you will need to {yellow}drink{} the resulting potion. Sometimes the effect just happens.");

        Say("Let's start with two useful potions.");
        
        // The \n\n splits the two recipes into separate paragraphs within one Say call.
        Say("The {green}Explosive bubble potion{} requires soap and blue mushrooms. Be warned though, the bubbles do pose a big danger, and should be paid attention to.\n\nThe {green}See invisibility{} potion requires a mirror and vinegar. You will be able to see things that are otherwise invisible to the eyes.");

        Say("You can inspect known potion recipes the same way you examine your spells. Also, the {yellow}spells{} command will show you any potions you can brew.");

        // Recipes are learnt through the same Player.Learn as spells, which fits the text saying
        // the spells command also lists potions.
        Once("ReadPotionsBook", () =>
        {
            GameState.Player.Learn(GameState.Find<ExplodingBubblePotionRecipe>());
            GameState.Player.Learn(GameState.Find<SeeInvisibilityPotionRecipe>());
            GameState.AddScore(2);
        });

        Say("----");
        return true;
    }
}
