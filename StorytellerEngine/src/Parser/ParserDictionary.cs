using System.Collections.Generic;
using System.Linq;

namespace StorytellerEngine.Parser
{
    /// <summary>
    /// Maps spellings to their readings. Every reading gets its own id, except a verb alias, which
    /// shares its verb's id. Registering a spelling again with the same type returns the id it
    /// already has, so Initialize and the world loader can run more than once.
    /// </summary>
    public class ParserDictionary
    {
        /// <summary>
        /// No word gets this id; ids start at 1.
        /// </summary>
        public const int InvalidWord = 0;

        private readonly Dictionary<string, List<Word>> words = new Dictionary<string, List<Word>>();
        private int lastId = InvalidWord;

        public Word[] FindAll(string word)
        {
            return words.TryGetValue(word, out List<Word> readings) ? readings.ToArray() : new Word[0];
        }

        public int AddDeterminer(string word, bool isDiscardable) => Add(word, WordType.Determiner, isDiscardable);

        public int AddPreposition(string word) => Add(word, WordType.Preposition);

        public int RegisterVerbPostfix(string word) => Add(word, WordType.Postposition);

        public int AddHelper(string word) => Add(word, WordType.HelperWord);

        public void AddHelpTopic(string topic) => Add(topic, WordType.HelpTopic);

        public int RegisterVerb(string verb) => Add(verb, WordType.Verb);

        public void RegisterVerbAlias(string alias, int verb) => Add(alias, WordType.Verb, id: verb);

        /// <summary>
        /// Item words: the nouns of "adjectives, nouns".
        /// </summary>
        public int AddNoun(string word) => Add(word, WordType.Noun);

        /// <summary>
        /// Item words: the adjectives of "adjectives, nouns".
        /// </summary>
        public int AddAdjective(string word) => Add(word, WordType.Adjective);

        private int Add(string word, WordType type, bool isDiscardable = false, int id = InvalidWord)
        {
            word = word.ToLower();
            if (!words.TryGetValue(word, out List<Word> readings))
            {
                readings = new List<Word>();
                words[word] = readings;
            }

            Word reading = readings.FirstOrDefault(w => w.Type == type);
            if (reading == null)
            {
                reading = new Word() { Id = id == InvalidWord ? ++lastId : id, Type = type, WordBaseForm = word, IsDiscardable = isDiscardable };
                readings.Add(reading);
            }

            return reading.Id;
        }
    }
}
