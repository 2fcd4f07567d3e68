/*
 * Lights up the player's current location when cast without a target. The cast is refused when the
 * location lacks the CanBeDark flag or is already Lit. Otherwise the location gets the Lit state
 * and is described again. Casting on a target is always refused.
 */
namespace LazyWizardGuide.Game.Spells
{
    using StorytellerEngine.GameEntities;
    using StorytellerEngine.GameEntities.Abilities;
    using StorytellerEngine.GameLibrary.DSL;

    [Words("light, spell")]
    [Words("light")]
    public class LightSpell : Spell
    {
        public LightSpell(string internalId)
            : base(internalId)
        {
            this.ShortDescription = "light spell";
            this.LongDescription = "The {green}light spell{} can be used to light up a dark location for some time. It requires no components.";
        }

        public override string AbilityInListDescription => $"{{green}}{this.ShortDescription}{{}} - light up a dark place";

        protected override bool OnCast()
        {
            // Both conditions give the same message, so a location without CanBeDark is treated as
            // never dark.
            if (!this.GameState.Player.Location.HasFlag(ItemFlags.CanBeDark) || this.GameState.Player.Location.HasState(ItemState.Lit))
            {
                Item.Say($"It is not dark here, no need to cast {this.TheDesc}.");
                return true; // <--------
            }

            Item.Say($"As you say the arcane words of {this.TheDesc}, magical radiance fills the area around you.");
            // The score point sits inside Once under the CastLight key, while the lighting itself
            // happens on every successful cast.
            this.Once("CastLight", () => { this.GameState.AddScore(1); });
            this.GameState.Player.Location.SetState(ItemState.Lit);
            // The Lit state is set before Describe so that the new description reflects the lit
            // location.
            this.GameState.Player.Location.Describe(true);
            return true; // <------
        }

        protected override bool OnCastOn(Item indirectObject)
        {
            Item.Say($"I don't think you can cast {this.TheDesc} on something.");
            return true; // <------
        }
    }
}
