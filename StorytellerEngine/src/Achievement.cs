/*
 * Formats an achievement's display line for the player as marked-up text, such as {white}...{}.
 * The line depends on whether the achievement is achieved and on two flags that control repeat
 * counting and visibility before it is achieved.
 */
using System.Collections.Generic;
using StorytellerEngine.Utils;

// ReSharper disable once CheckNamespace
namespace StorytellerEngine
{
    public class Achievement
    {
        public string InternalId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public bool IsAchieved { get; set; }
        public bool ShowWhenUnachieved { get; set; }
        public bool CanBeAchievedMultipleTimes { get; set; }

        /// <summary>
        /// Upper bound shown in the progress line when the achievement can be achieved more than
        /// once. It defaults to 1.
        /// </summary>
        public int MaxAchievedCount { get; set; } = 1;
        public int AchievedCounter { get; set; }
        public List<string> AchievedParts { get; set; } = new List<string>();

        public override string ToString()
        {
            if (IsAchieved)
            {
                if (this.CanBeAchievedMultipleTimes)
                {
                    // Doubled braces in the interpolated string produce literal markup braces.
                    // With counter 2 and max 3 the output starts "Found {yellow}2{} out of
                    // {yellow}3{} ways to".
                    return $"Found {{yellow}}{AchievedCounter}{{}} out of {{yellow}}{MaxAchievedCount}{{}} ways to {{white}}{Title.Capitalize()}{{}}";
                }

                return "{white}" + Title.Capitalize() + "{}";
            }

            if (ShowWhenUnachieved)
            {
                return "{white}" + Title.Capitalize() + "{}";
            }

            // Hidden achievements show only this fixed text, so their title is never shown.
            return "Unknown achievement";
        }
    }
}
