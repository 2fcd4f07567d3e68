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
	/// Sets the same Inside flag as its base and adds no other state.
	/// </summary>
	public class InsideRoomWithWindow : InsideRoom
	{
		public InsideRoomWithWindow(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Inside;
		}
	}
}
