namespace StorytellerEngine.GameEntities.CommonItems
{
	public class Table : OnContainer
	{
		public Table(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Fixed | ItemFlags.AnnounceContents | ItemFlags.AllowUnderContainer;
		}
	}
}
