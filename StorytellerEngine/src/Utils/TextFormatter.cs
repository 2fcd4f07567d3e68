/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace StorytellerEngine.Utils
{
	internal class TextFormatter
	{
		public TextFormatter()
		{
		}
	}
}
