/*
 * The brewed see-invisibility potion. Drinking sets CanSeeInvisible, removes the potion from the
 * player and awards a point. If the player stands in InvisibleForest, drinking also moves them to
 * ForestRoad. Eating calls the same drink logic, so both verbs have the same effect.
 */
namespace LazyWizardGuide.Game.Spells
{
    using StorytellerEngine.GameEntities;

    public class SeeInvisibilityPotion : Item
    {
        public SeeInvisibilityPotion(string internalId)
            : base(internalId)
        {
        }

        protected override bool OnDrink()
        {
            Item.Say($"You drink the potion. For a second, you feel dizzy, but after that, the world seems somehow ... more colorful.");
            this.GameState.SetGameFlag("CanSeeInvisible");
            this.GameState.Player.RemoveContent(this);
            this.GameState.AddScore(1);

            // The player's location is compared with the room looked up by the InvisibleForest id.
            // In any other location the player stays where they are.
            if (this.GameState.Player.Location == this.GameState.Find<Room>("InvisibleForest"))
            {
                var forestRoad = this.GameState.Find<Room>("ForestRoad");
                this.GameState.Player.EnterNewLocation(forestRoad);
            }

            return true; // <--------
        }

        protected override bool OnEat()
        {
            return this.OnDrink();
        }
    }
}
