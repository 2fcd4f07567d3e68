namespace StorytellerEngine.Parser.Dictionary
{
    /// <summary>
    /// Ids of the non-discardable determiners all/everything and the helper words left/right. Assigned in EnglishCommandParser.Initialize.
    /// </summary>
    public static class HelperWords
    {
        public static int All;
        public static int Everything;
        public static int Left;
        public static int Right;
    }
}
