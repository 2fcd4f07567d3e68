namespace StorytellerEngine.GameEntities
{
	/// <summary>
	/// Marks the room as inside.
	/// </summary>
	public class InsideRoom : Room
	{
		public InsideRoom(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Inside;
		}
	}
	
	
	/// <summary>
	/// An inside room that also has a window.
	/// </summary>
	public class InsideRoomWithWindow : InsideRoom
	{
		public InsideRoomWithWindow(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.HasWindow;
		}
	}
}
