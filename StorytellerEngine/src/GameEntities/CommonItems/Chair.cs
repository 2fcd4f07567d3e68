/*
 * A fixed, too-large seat. MakeSitOntoChair and MakeSitIntoChair switch it between a surface
 * container and an enclosing container.
 */
using StorytellerEngine.GameEntities.AbstractItems;

namespace StorytellerEngine.GameEntities.CommonItems
{
	public class Chair : Furniture
	{
		public Chair(string internalId) : base(internalId)
		{
			Flags &= ~ItemFlags.InContainer;
			Flags |=   ItemFlags.Fixed | ItemFlags.TooLarge | ItemFlags.AnnounceContents | ItemFlags.FitsActor | ItemFlags.OnContainer | ItemFlags.AllowUnderContainer | ItemFlags.SitOn;
			
			MakeSitOntoChair();
		}
		
		public void MakeSitOntoChair()
		{
			// Clearing both flags first leaves exactly one container flag set after either call.
			Flags &= ~(ItemFlags.InContainer | ItemFlags.OnContainer);
			Flags |=   ItemFlags.OnContainer;
		}
		
		public void MakeSitIntoChair()
		{
			Flags &= ~(ItemFlags.InContainer | ItemFlags.OnContainer);
			Flags |=   ItemFlags.InContainer;
		}
	}
}
