namespace StorytellerEngine.GameEntities.CommonItems
{
	public class Shelf : OnContainer
	{
		public Shelf(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Fixed | ItemFlags.AnnounceContents;
		}
	}
}
