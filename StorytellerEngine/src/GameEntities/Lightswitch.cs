/*
 * A switch that lights rooms. Turning it on sets LightsOn on the room enclosing it and on each
 * room listed in the space-separated 'connectedRooms' property; turning it off unsets LightsOn on
 * the same rooms.
 */
using StorytellerEngine.GameLibrary;

namespace StorytellerEngine.GameEntities
{
	public class Lightswitch : Switch
	{
		public string[] RoomsConnectedToSwitch { get; set; }


		public Lightswitch(string internalId) : base(internalId)
		{
		}
		
		protected internal override void CreateFromDescription(GameEntityDescription desc)
		{
			base.CreateFromDescription(desc);
			
			var conns = desc.GetProperty("connectedRooms");
			// Without the property the array stays null, and the ?.Length > 0 checks below then
			// evaluate to false.
			if(conns != null)
				RoomsConnectedToSwitch = conns.Split(' ');
		}
		
		protected override void AfterTurnedOn()
		{
			Room myRoom = FindMyRoom();
			
			if(myRoom != null)
				myRoom.SetState(ItemState.LightsOn);
			
			if(RoomsConnectedToSwitch?.Length > 0)
			{
				foreach(var cr in RoomsConnectedToSwitch)
					GameState.Find<Room>(cr)?.SetState(ItemState.LightsOn);
			}
		}
		
		protected override void AfterTurnedOff()
		{
			Room myRoom = FindMyRoom();
			
			if(myRoom != null)
				myRoom.UnsetState(ItemState.LightsOn);
			
			if(RoomsConnectedToSwitch?.Length > 0)
			{
				foreach(var cr in RoomsConnectedToSwitch)
					GameState.Find<Room>(cr)?.UnsetState(ItemState.LightsOn);
			}
		}
		
		private Room FindMyRoom()
		{
			Container cont = Container;
			
			// Walks up the Container links so that a switch nested inside other containers still
			// reaches its room; the result is null if no Room is found.
			while(cont != null && !(cont is Room))
				cont = cont.Container;
			
			return cont as Room;
		}
	}
}
