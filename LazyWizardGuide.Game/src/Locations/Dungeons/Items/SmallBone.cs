/*
 * Turns a small bone into bone dust, and only the marble mortar can do it. Commands that name a
 * second item check that it is the mortar; other items fall back to the base handler. Bare break
 * and grind commands use the mortar only if the player carries it, and otherwise ask how. Each
 * successful path ends in SmashSmallBone, which swaps the bone for the BoneDust item, adds score
 * and sets a completion flag.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Items;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;
using static StorytellerEngine.GameEntities.Item;

namespace LazyWizardGuide.Game.Locations.Dungeons.Items
{
    public class SmallBone : StorytellerEngine.GameEntities.Item
    {
        public SmallBone(string internalId) : base(internalId)
        {
        }

        /// <summary>
        /// The pattern match both checks the type and binds the mortar, so any other tool goes to
        /// the base handler.
        /// </summary>
        protected override bool OnBreakWith(Item objectToUse)
        {
            if (objectToUse is MarbleMortar mortar)
            {
                SmashSmallBone(mortar);
                return true;
            }

            return base.OnBreakWith(objectToUse);
        }

        protected override bool OnUseWith(Item indirectObject)
        {
            if (indirectObject is MarbleMortar mortar)
            {
                SmashSmallBone(mortar);
                return true;
            }

            return base.OnUseWith(indirectObject);
        }

        /// <summary>
        /// The mortar is looked up in the game state rather than passed in. A player without it
        /// gets a question, and the call still returns true.
        /// </summary>
        protected override bool OnGrind()
        {
            var mortar = GameState.Find<MarbleMortar>();
            if (GameState.Player.IsCarrying(mortar))
            {
                SmashSmallBone(mortar);
                return true;
            }

            Say($"How exactly (or with what) do you want to crush {TheDesc}?");
            return true;
        }

        /// <summary>
        /// Same rule as OnGrind; only the wording of the question differs.
        /// </summary>
        protected override bool OnBreak()
        {
            var mortar = GameState.Find<MarbleMortar>();
            if (GameState.Player.IsCarrying(mortar))
            {
                SmashSmallBone(mortar);
                return true;
            }

            Say($"How exactly (or with what) do you want to break {TheDesc}?");

            return true;
        }

        protected override bool OnGrindWith(Item indirectObject)
        {
            if (indirectObject is MarbleMortar mortar)
            {
                SmashSmallBone(mortar);
                return true;
            }

            return base.OnGrindWith(indirectObject);
        }

        protected override bool OnGrindIn(Item indirectObject)
        {
            if (indirectObject is MarbleMortar mortar)
            {
                SmashSmallBone(mortar);
                return true;
            }

            return base.OnGrindIn(indirectObject);
        }

        /// <summary>
        /// Public so other code can trigger the smash with a mortar it already holds.
        /// </summary>
        public void SmashSmallBone(MarbleMortar mortar)
        {
            Say($"You smash {TheDesc} with {mortar.TheDesc}.");

            // BoneDust is found as an existing game item, not created here, and then takes the
            // bone's place.
            var powder = GameState.Find<BoneDust>();

            GameState.SwapItems(this, powder);

            // Score and the flag are recorded after the swap, so they follow a completed
            // transformation.
            GameState.AddScore();

            GameState.SetGameFlag("Completed_Bonedust");
        }
    }
}
