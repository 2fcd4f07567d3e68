using System.Collections.Generic;
using System.Linq;

namespace StorytellerEngine.Parser
{
    /// <summary>
    /// Rules per verb id, tried in the order they were added.
    /// </summary>
    public class EnglishGrammarRules
    {
        private readonly Dictionary<int, List<EnglishGrammarRule>> rules = new Dictionary<int, List<EnglishGrammarRule>>();

        public void AddRule(int verb, EnglishGrammarTokenType[] tokenTypes)
        {
            EnglishGrammarRule rule = AddRuleForVerb(verb);
            foreach (EnglishGrammarTokenType tokenType in tokenTypes)
            {
                rule.AddToken(tokenType);
            }
        }

        public EnglishGrammarRule AddRuleForVerb(int verb)
        {
            if (!rules.TryGetValue(verb, out List<EnglishGrammarRule> verbRules))
            {
                verbRules = new List<EnglishGrammarRule>();
                rules[verb] = verbRules;
            }

            var rule = new EnglishGrammarRule();
            verbRules.Add(rule);
            return rule;
        }

        /// <summary>
        /// A verb with no rules at all is accepted alone too (inventory, score, quit...).
        /// </summary>
        public bool HasEmptyRule(Word verb)
        {
            return !rules.TryGetValue(verb.Id, out List<EnglishGrammarRule> verbRules) || verbRules.Any(r => r.Tokens.Count == 0);
        }

        /// <summary>
        /// words[0] is the verb; the rule's tokens must take all the other words.
        /// </summary>
        public EnglishGrammarRule FindMatchingRule(Word verb, List<Word[]> words)
        {
            if (!rules.TryGetValue(verb.Id, out List<EnglishGrammarRule> verbRules))
            {
                return null;
            }

            return verbRules.FirstOrDefault(rule => Match(rule, 0, words, 1, new List<WordRef>()));
        }

        /// <summary>
        /// Returns the verb followed by the reading each token chose for its words, or null when
        /// the rule does not fit.
        /// </summary>
        public WordRef[] ApplyRule(EnglishGrammarRule rule, Word verb, List<Word[]> words)
        {
            var matched = new List<WordRef>() { new WordRef(verb) };
            return Match(rule, 0, words, 1, matched) ? matched.ToArray() : null;
        }

        /// <summary>
        /// Matches token t onwards against words w onwards. An Object token takes one or more
        /// words, longest run first, and gives a shorter run a try if the rest does not fit.
        /// </summary>
        private static bool Match(EnglishGrammarRule rule, int t, List<Word[]> words, int w, List<WordRef> matched)
        {
            if (t == rule.Tokens.Count)
            {
                return w == words.Count;
            }

            var token = rule.Tokens[t];
            int count = matched.Count;
            if (token.Type == EnglishGrammarTokenType.Object)
            {
                int end = w;
                while (end < words.Count && ObjectReadings(words[end], token.AllowedWords).Length > 0)
                {
                    end++;
                }

                for (int last = end; last > w; last--)
                {
                    for (int i = w; i < last; i++)
                    {
                        matched.Add(new WordRef(ObjectReadings(words[i], token.AllowedWords)));
                    }

                    if (Match(rule, t + 1, words, last, matched))
                    {
                        return true;
                    }

                    matched.RemoveRange(count, matched.Count - count);
                }

                return false;
            }

            Word reading = w < words.Count ? Read(words[w], token.Type, token.AllowedWords) : null;
            if (reading == null)
            {
                return false;
            }

            matched.Add(new WordRef(reading));
            if (Match(rule, t + 1, words, w + 1, matched))
            {
                return true;
            }

            matched.RemoveAt(count);
            return false;
        }

        /// <summary>
        /// The noun and adjective readings of a word: two of them make a two-way WordRef.
        /// </summary>
        private static Word[] ObjectReadings(Word[] word, int[] allowedWords)
        {
            return word.Where(r => (r.Type == WordType.Noun || r.Type == WordType.Adjective) && IsAllowed(r, allowedWords)).ToArray();
        }

        private static Word Read(Word[] word, EnglishGrammarTokenType tokenType, int[] allowedWords)
        {
            switch (tokenType)
            {
                case EnglishGrammarTokenType.AnyWord:
                    return new Word() { Type = WordType.AnyWord, WordBaseForm = word[0].WordBaseForm };
                case EnglishGrammarTokenType.AnyNumber:
                    // A number goes to ParsedCommand.Arg the same way as AnyWord.
                    return int.TryParse(word[0].WordBaseForm, out _) ? new Word() { Type = WordType.AnyWord, WordBaseForm = word[0].WordBaseForm } : null;
                case EnglishGrammarTokenType.Helper:
                    return word.FirstOrDefault(r => r.Type == WordType.HelperWord && IsAllowed(r, allowedWords));
                default:
                    // Verb, Preposition, Determiner, Postposition and HelpTopic have the WordType value.
                    return word.FirstOrDefault(r => r.Type == (WordType)tokenType && IsAllowed(r, allowedWords));
            }
        }

        private static bool IsAllowed(Word reading, int[] allowedWords)
        {
            return allowedWords.Length == 0 || allowedWords.Contains(reading.Id);
        }
    }
}
