/*
 * A Box that also carries the Lockable flag, and still starts closed.
 */
namespace StorytellerEngine.GameEntities.CommonItems
{
	public class LockBox : Box
	{
		public LockBox(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Lockable;
		}
	}
}
