/*
 * A fixed, too-heavy piece of furniture that acts as a surface rather than an enclosure, and that
 * actors can lie on, lie in or sit on.
 */
using StorytellerEngine.GameEntities.AbstractItems;

namespace StorytellerEngine.GameEntities.CommonItems
{
	public class Bed : Furniture
	{
		public Bed(string internalId) : base(internalId)
		{
			Flags &= ~ItemFlags.InContainer;
			Flags |=  ItemFlags.Fixed | ItemFlags.TooHeavy | ItemFlags.AnnounceContents | ItemFlags.OnContainer | ItemFlags.AllowUnderContainer | ItemFlags.LieOn | ItemFlags.LieIn | ItemFlags.SitOn;
		}
	}
}
