/*
 * Implements the call jinn spell, which needs no target or components and brings the exam jinn to
 * the player's room.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary.DSL;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Spells
{
    [Words("call jinn, spell")]
    public class CallJinnSpell : Spell
    {
        public CallJinnSpell(string internalId) : base(internalId)
        {
            ShortDescription = "call jinn spell";
            LongDescription =
                "The {green}call jinn spell{} can be used to summon the exam jinn to your location. It only works during your exam. The spell requires no components.";
        }

        public override string AbilityInListDescription => $"{{green}}{ShortDescription}{{}} - call an exam jinn. No material requirements.";

        /// <summary>
        /// Finds the jinn and, if it is elsewhere, announces thunder and moves it into the player's
        /// location. If the jinn is already present, the spell just says so. Both paths return
        /// true.
        /// </summary>
        protected override bool OnCast()
        {
            var jinn = GameState.Find<ExamJinn>();
            if (jinn.Location != GameState.Player.Location)
            {
                Item.Say("As you say the words of the spell you hear the sound of rumbling thunder echoing around you. There is a bright flash.");
                jinn.EnterNewLocation(GameState.Player.Location);
                return true;
            }

            Item.Say($"{jinn.TheDesc.Capitalize()} is already here.");
            return true;
        }

        /// <summary>
        /// Casting on a target adds nothing here and defers to the base Spell.
        /// </summary>
        protected override bool OnCastOn(Item indirectObject)
        {
            return base.OnCastOn(indirectObject);
        }
    }
}
