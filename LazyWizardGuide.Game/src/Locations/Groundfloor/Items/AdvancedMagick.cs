/*
 * A book that cannot be taken. Reading it always prints the introduction. The first reading also
 * teaches the transfigure and summon-vampire spells, adds two points and sets both bone-dust
 * flags.
 */
using LazyWizardGuide.Game.Spells;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items
{
    public class AdvancedMagick : Book
    {
        public AdvancedMagick(string internalId) : base(internalId)
        {

        }

        protected override bool OnRead()
        {
            Say("You finally made it to the very high level spells of {yellow}Advanced Magic{}. Congratulations!");
            Say("These spells can be dangerous to cast, so please take all precautions before performing them.");
            base.Once("ReadAdvancedMagick", () =>{
                GameState.Player.Learn(GameState.Find<TransfigureSpell>());
                GameState.Player.Learn(GameState.Find<SummonVampireSpell>());
                GameState.AddScore(2);
                GameState.SetGameFlag("KnowsAbout_Bonedust");
                GameState.SetGameFlag("Tried_Bonedust");
            });
            return true;
        }

        /// <summary>
        /// Every actor is refused, and ExplainWhyCannotTakeItem supplies the message shown instead.
        /// </summary>
        protected override bool CanActorTakeItem(Actor actor)
        {
            return false;
        }

        protected override void ExplainWhyCannotTakeItem()
        {
            Say($"You better leave the book here, so no one notices it is missing.");
        }
    }
}
