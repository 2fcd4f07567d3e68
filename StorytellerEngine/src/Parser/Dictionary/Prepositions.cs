/*
 * Holds the parser's preposition ids as static fields; until they are assigned each is 0, which
 * equals ParserDictionary.InvalidWord, so an unset field matches no word.
 */
namespace StorytellerEngine.Parser.Dictionary
{
    /// <summary>
    /// Preposition ids. Assigned in EnglishCommandParser.Initialize.
    /// </summary>
    public static class Prepositions
    {
        public static int At;
        public static int Over;
        public static int Below;
        public static int Under;
        public static int Behind;
        public static int To;
        /// <summary>
        /// In and Into are separate words with separate ids, so a rule allowing one does not accept
        /// the other.
        /// </summary>
        public static int In;
        public static int Into;
        public static int On;
        public static int Off;
        public static int Onto;
        public static int Out;
        public static int With;
        public static int From;
    }
}
