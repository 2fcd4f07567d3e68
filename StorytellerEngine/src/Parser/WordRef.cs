using System.Linq;

namespace StorytellerEngine.Parser
{
    /// <summary>
    /// The reading(s) of one input word chosen by a grammar token. Only a word in an Object token
    /// that reads as both noun and adjective has two readings.
    /// </summary>
    public class WordRef
    {
        private readonly Word[] readings;

        public WordRef(params Word[] readings)
        {
            this.readings = readings;
        }

        public bool IsSingle => readings.Length == 1;

        public Word Word => readings[0];

        public bool HasType(WordType type) => readings.Any(w => w.Type == type);

        public Word OfType(WordType type) => readings.First(w => w.Type == type);
    }
}
