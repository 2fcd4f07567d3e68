/*
 * An abstract room that passes actors straight on through the exit matching their direction of
 * travel. It skips the base entry handling, and it needs an exit for every direction of arrival
 * because Exits is indexed directly.
 */
namespace StorytellerEngine.GameEntities
{
	public abstract class TravelThroughRoom : Room
	{
		public TravelThroughRoom(string internalId) : base(internalId)
		{
			
		}

		protected override void ActorEntering(Actor actor, RoomDirections entryDirection) => actor.EnterNewLocation(GameState.Find<Room>(Exits[entryDirection].DestinationId), entryDirection);
	}
}
