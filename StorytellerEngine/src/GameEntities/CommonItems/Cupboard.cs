/*
 * A fixed, closable container too large to carry, which starts closed and announces its open state
 * and contents.
 */
namespace StorytellerEngine.GameEntities.CommonItems
{
	public class Cupboard : InContainer
	{
		public Cupboard(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Fixed | ItemFlags.Closable | ItemFlags.TooLarge | ItemFlags.AnnounceOpenClosed | ItemFlags.AnnounceContents;
			SetState(ItemState.Closed);
		}
	}
}
