/*
 * A fixed, closable, silent container that starts closed and announces its open state and its
 * contents.
 */
namespace StorytellerEngine.GameEntities.CommonItems
{
	public class Box : InContainer
	{
		public Box(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Fixed | ItemFlags.Closable | ItemFlags.AnnounceOpenClosed | ItemFlags.AnnounceContents | ItemFlags.Silent;
			SetState(ItemState.Closed);
		}
	}
}
