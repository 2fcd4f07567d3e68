namespace StorytellerEngine.Parser
{
    /// <summary>
    /// One reading of a word. A spelling can have several readings, each with its own type.
    /// </summary>
    public class Word
    {
        public int Id { get; set; }
        public WordType Type { get; set; }
        public string WordBaseForm { get; set; }
        public bool IsDiscardable { get; set; }
    }
}
