/*
 * An item the player can wear. The wear and take-off verbs route to Wear and TakeOff, which check
 * the player's worn state, ask the player actor to change it and print through overridable
 * messages. Dropping a worn item takes it off first.
 */
namespace StorytellerEngine.GameEntities
{
	public class Wearable : Item
	{
		public Wearable(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Wearable;
		}
		
		
		protected override bool OnWear()
		{
			Wear();
			return true;
		}
		
		protected override bool OnTakeOff()
		{
			TakeOff();
			return true;
		}
		
		
		public void Wear()
		{
			if(!GameState.Player.IsWorn(this))
			{
				// The 'put on' message prints only if the player's Wear call returns true.
				if(GameState.Player.Wear(this))
					WearableWorn();
			}
			else
				Say("You are already wearing " + TheDesc + "!");
		}
		
		public void TakeOff()
		{
			if(GameState.Player.IsWorn(this))
			{
				GameState.Player.TakeOff(this);
				WearableTakenOff();
			}
			else
				Say("You are not wearing " + TheDesc + "!");
		}
		
		
		protected virtual void WearableWorn()     => Say("You put on " + TheDesc + ".");
		protected virtual void WearableTakenOff() => Say("You take " + TheDesc + " off.");
		
		
		protected override void ItemDropped()
		{
			// A worn item is taken off, with its message, before the base drop logic runs.
			if(GameState.Player.IsWorn(this))
				TakeOff();
			
			base.ItemDropped();
		}
	}
}
