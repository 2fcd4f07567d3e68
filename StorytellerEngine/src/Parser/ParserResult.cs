/*
 * Carries one parse outcome: a code plus either the parsed command or the unrecognized word. Its
 * setters are private, so results are built only through the three static factories.
 */
namespace StorytellerEngine.Parser
{
    public class ParserResult
    {
        public ParserResultCode Code { get; private set; }
        /// <summary>
        /// Compares by enum value, so Success and any code declared with a higher value count as
        /// success.
        /// </summary>
        public bool IsSuccess => Code >= ParserResultCode.Success;
        public ParsedCommand Command { get; private set; }
        /// <summary>
        /// Set only with ParserResultCode.UnrecognizedWord.
        /// </summary>
        public string UnknownWord { get; private set; }

        public static ParserResult Success(ParsedCommand command) => new ParserResult() { Code = ParserResultCode.Success, Command = command };

        public static ParserResult Failed() => new ParserResult() { Code = ParserResultCode.Failure };

        public static ParserResult FailedWithUnknownWord(string word) => new ParserResult() { Code = ParserResultCode.UnrecognizedWord, UnknownWord = word };
    }
}
