using System.Collections.Generic;

namespace StorytellerEngine.Parser
{
    /// <summary>
    /// The tokens expected after the verb, in order. A rule with no tokens accepts the bare verb.
    /// </summary>
    public class EnglishGrammarRule
    {
        internal List<(EnglishGrammarTokenType Type, int[] AllowedWords)> Tokens { get; } = new List<(EnglishGrammarTokenType, int[])>();

        /// <summary>
        /// No allowed words means any word of the token's type.
        /// </summary>
        public EnglishGrammarRule AddToken(EnglishGrammarTokenType type, params int[] allowedWords)
        {
            Tokens.Add((type, allowedWords));
            return this;
        }
    }
}
