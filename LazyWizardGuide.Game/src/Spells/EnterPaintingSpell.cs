/*
 * Implements the enter painting spell. Cast on a portal painting while a magnifying glass is
 * carried, it hands off to the painting's own DoEnter. One scary painting gets its own refusal.
 * Other targets fall back to the base Spell, with ExplainWhyCannotCastOn supplying the message.
 */
using LazyWizardGuide.Game.Items;
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using StorytellerEngine;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary.DSL;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Spells
{
    [Words("enter painting, spell")]
    public class EnterPaintingSpell : Spell
    {
        public EnterPaintingSpell(string internalId) : base(internalId)
        {
            ShortDescription = "enter painting spell";
            LongDescription = "The {green}enter painting spell{} can be used to teleport to the location of a painting. It requires a {yellow}magnifying glass{}. After you have obtained the magnifying glass you can also use the {yellow}enter{} command on a painting to cast this spell automatically. Only paintings with locations depicted should be entered. (And preferably you should be familiar with the location as well, going to unknown places can also be dangerous). Entering other paintings might have unforeseen consequences.";
        }

        public override string AbilityInListDescription => $"{{green}}{ShortDescription}{{}} - enter a painting. Requires: {{yellow}}magnifying glass{{}}";
        
        protected override bool OnCastOn(Item indirectObject)
        {
            // The glass check comes first, so without the glass even a portal painting is refused.
            // The failed attempt also sets Tried_MagnifyingGlass before returning true.
            var magnifyingGlass = GameState.Find<MagnifyingGlass>();
            if (!GameState.Player.Contains(magnifyingGlass))
            {
                Item.Say("This spell requires a {yellow}magnifying glass{}. Which you do not have.");
                GameState.SetGameFlag("Tried_MagnifyingGlass");
                return true;
            }

            if (indirectObject is PortalPainting portal)
            {
                portal.DoEnter();
                return true;
            }

            // This painting is picked out by internal id rather than by type, and gets its own
            // refusal instead of the base handling.
            if (indirectObject.InternalId == "DiningHallSmallPainting")
            {
                Item.Say($"The picture in {indirectObject.TheDesc} is so scary you do not want to enter that painting!");
                return true;
            }
            return base.OnCastOn(indirectObject);
        }

        /// <summary>
        /// Message for targets the spell cannot be cast on, naming the spell in green.
        /// </summary>
        protected override void ExplainWhyCannotCastOn(Item spellTarget)
        {
            Item.Say($"{{green}}{TheDesc.Capitalize()}{{}} needs to be cast on a painting you could enter. Or dare to enter.");
        }
    }
}
