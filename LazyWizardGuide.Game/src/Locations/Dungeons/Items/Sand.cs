/*
 * A sand prop that stays in place. Taking it gives the player the single BitOfSand item instead,
 * and it refuses while the player already holds that item.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Dungeons.Items
{
    public class Sand : Prop
    {
        public Sand(string internalId) : base(internalId)
        {

        }

        protected override bool OnTake()
        {
            if (GameState.DoesPlayerHave<BitOfSand>())
            {
                Say($"You already have some sand.");
            }
            else
            {
                // Find returns the one shared BitOfSand, so after it scatters it can be taken from
                // here again.
                var item = GameState.Find<BitOfSand>();
                GameState.Player.AddContent(item);
                Say($"You take a bit of sand.");
            }
            return true;
        }
    }
}
