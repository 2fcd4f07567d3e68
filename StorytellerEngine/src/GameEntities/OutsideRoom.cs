/*
 * A Room marked with the Outside flag and otherwise unchanged.
 */
namespace StorytellerEngine.GameEntities
{
	public class OutsideRoom : Room
	{
		public OutsideRoom(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Outside;
		}
	}
}
