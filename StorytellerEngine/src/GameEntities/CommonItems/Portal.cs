/*
 * A door that the player enters rather than opens. OnEnter checks CanEnter, prints the
 * step-through message and may request the 'entryAchievement' through Once. It then moves the
 * player to the room behind the In exit. Open, close, pull and push only print refusals and report
 * the verb as handled.
 */
namespace StorytellerEngine.GameEntities.CommonItems
{
	public class Portal : Door
	{
		protected string EntryAchievement { get; set; }

		public Portal(string internalId) : base(internalId)
		{
		}
		
		
		protected internal override void CreateFromDescription(GameLibrary.GameEntityDescription desc)
		{
			base.CreateFromDescription(desc);
			EntryAchievement = desc.GetProperty("entryAchievement");
		}
		
		
		/// <summary>
		/// OnEnter indexes Exits[RoomDirections.In] directly, so the key check is what keeps that
		/// indexer from throwing when no In exit exists.
		/// </summary>
		protected virtual bool CanEnter(Actor actor) => !HasState(ItemState.Closed) && Exits.ContainsKey(RoomDirections.In);
		
		protected override bool OnEnter()
		{
			if(!CanEnter(GameState.Player))
			{
				SayCannotEnter();
				return true;
			}
			
			// Runs before the move, while the player is still at the portal's location.
			ActorEnteringPortal(GameState.Player);
			GameState.Player.EnterNewLocation(GameState.Find<Room>(Exits[RoomDirections.In].DestinationId), RoomDirections.In);

			return true;
		}
		
		protected virtual void ActorEnteringPortal(Actor actor)
		{
			if(actor == GameState.Player)
			{
				SayStepThrough();
				
				// Portals without an entryAchievement skip the Once call entirely.
				if(!string.IsNullOrEmpty(EntryAchievement))
					Once($"{InternalId}_OnEnter", () => GameState.Achieve(EntryAchievement, InternalId));
			}
		}
		
		
		
		protected virtual void SayCannotEnter() => Say("You cannot enter " + TheDesc);
		
		protected virtual void SayStepThrough() => Say("You step through " + TheDesc + ".");
		
		
		
		protected override bool OnOpen()
		{
			Say("You see no way to open " + TheDesc + ".");
			return true;
		}
		
		protected override bool OnClose()
		{
			Say("You see no way to close " + TheDesc + ".");
			return true;
		}
		
		protected override bool OnPull()
		{
			Say("You carefully pull " + TheDesc + " but nothing happens.");
			return true;
		}
		
		protected override bool OnPush()
		{
			Say("You carefully push " + TheDesc + " but nothing happens.");
			return true;
		}
	}
}
