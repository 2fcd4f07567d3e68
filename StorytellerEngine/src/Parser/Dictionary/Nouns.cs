namespace StorytellerEngine.Parser.Dictionary
{
    /// <summary>
    /// Noun ids the parser itself registers. Assigned in EnglishCommandParser.Initialize.
    /// </summary>
    public static class Nouns
    {
        public static int Me;
        public static int Myself;
    }
}
