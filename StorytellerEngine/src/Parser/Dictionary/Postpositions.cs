namespace StorytellerEngine.Parser.Dictionary
{
    /// <summary>
    /// Postposition ids; "on" has both a preposition and a postposition id. Assigned in EnglishCommandParser.Initialize.
    /// </summary>
    public static class Postpositions
    {
        public static int Down;
        public static int Up;
        public static int On;
        public static int Off;
        public static int Out;
        public static int In;
    }
}
