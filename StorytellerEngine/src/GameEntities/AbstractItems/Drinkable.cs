/*
 * Drinking calls ItemDrinked first. Unless that returns true, GameState.SwapItems replaces this
 * item with the item named by the 'afterDrinking' property, which is read at creation.
 */
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities.AbstractItems
{
	public class Drinkable : Item
	{
		public string AfterDrinkItem { get; set; }

		public Drinkable(string internalId) : base(internalId)
		{
		}
		
		protected internal override void CreateFromDescription(GameEntityDescription desc)
		{
			base.CreateFromDescription(desc);
			AfterDrinkItem = desc.GetProperty("afterDrinking");
		}
		
		protected override bool OnDrink()
		{
			if(ItemDrinked())
				return true;
			
			Item item = GameState.Find<Item>(AfterDrinkItem);
			if(item == null)
				return base.OnEat(); // We use the same as for eating but then this method is not called!
			
			GameState.SwapItems(this, item);
			
			return true;
		}
		
		/// <summary>
		/// Returning true ends OnDrink before any swap. This default prints the drink message and
		/// returns false, so the swap still proceeds.
		/// </summary>
		protected virtual bool ItemDrinked()
		{
			Say("You drink " + TheDesc + ".");
			return false;
		}
	}
}
