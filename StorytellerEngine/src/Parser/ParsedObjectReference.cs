using System.Collections.Generic;

namespace StorytellerEngine.Parser
{
    /// <summary>
    /// One reading of an object phrase; a null Noun matches any noun.
    /// </summary>
    public class ParsedObjectReference
    {
        public int? Noun { get; set; }
        public List<int> Adjectives { get; } = new List<int>();
    }
}
