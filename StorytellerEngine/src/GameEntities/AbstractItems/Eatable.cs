/*
 * Eating calls ItemEaten first. Unless that returns true, this item is swapped for the item named
 * by the 'afterEating' property, which is read at creation.
 */
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities.AbstractItems
{
	public class Eatable : Item
	{
		public string AfterEatItem { get; set; }

		public Eatable(string internalId) : base(internalId)
		{
		}
		
		protected internal override void CreateFromDescription(GameEntityDescription desc)
		{
			base.CreateFromDescription(desc);
			AfterEatItem = desc.GetProperty("afterEating");
		}
		
		protected override bool OnEat()
		{
			if(ItemEaten())
				return true;
			
			Item item = GameState.Find<Item>(AfterEatItem);
			// With no replacement id, or no item found for it, the base Item's eat handling runs
			// in place of a swap.
			if(item == null)
				return base.OnEat();
			
			GameState.SwapItems(this, item);
			
			return true;
		}
		
		protected virtual bool ItemEaten()
		{
			Say("You eat " + TheDesc + ".");
			return false;
		}
	}
}
