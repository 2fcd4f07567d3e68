/*
 * Vinegar that refuses to be consumed: drinking it prints a refusal, and eating it goes to the
 * same handler, so both claim the command.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items
{
    public class Vinegar : Item
    {
        public Vinegar(string internalId) : base(internalId)
        {
        }

        protected override bool OnDrink()
        {
            Say($"Drink pure vinegar? Are you mental?");
            return true;
        }

        protected override bool OnEat()
        {
            return OnDrink();
        }
    }
}
