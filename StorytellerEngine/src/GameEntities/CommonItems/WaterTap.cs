/*
 * A fixed, silent prop whose open and close verbs print hints to fill or use instead, then return
 * the Prop base result.
 */
namespace StorytellerEngine.GameEntities.CommonItems
{
	public class WaterTap : Prop
	{
		public WaterTap(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Fixed | ItemFlags.Silent;
		}

		protected override bool OnOpen()
		{
			// Doubled braces escape the {yellow} and {} markup tags inside the interpolated
			// string.
			Say($"No need to open {TheDesc}, just {{yellow}}fill something from {TheDesc}{{}} or\r\n" +
				$"\t\t\t\t\t{{yellow}}use something with {TheDesc}.{{}}");
			return base.OnOpen();
		}
		
		protected override bool OnClose()
		{
			Say($"No need to close {TheDesc}, after you {{yellow}}fill{{}} things from {TheDesc} I'll make sure\r\n" +
				$"\t\t\t\t\tit is closed, don't worry!");
			return base.OnClose();
		}
	}
}
