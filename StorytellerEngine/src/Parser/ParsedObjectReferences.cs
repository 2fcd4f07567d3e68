namespace StorytellerEngine.Parser
{
    /// <summary>
    /// The readings of one object phrase, tried in order; two when a word reads as both noun and
    /// adjective.
    /// </summary>
    public class ParsedObjectReferences
    {
        public ParsedObjectReference[] References { get; set; }

        public bool IsValid => References != null && References.Length > 0;

        /// <summary>
        /// Adds the words of the answer to "Which do you mean" to every reading: its adjectives are
        /// added and its noun, if any, replaces the noun.
        /// </summary>
        public void Merge(ParsedObjectReference other)
        {
            foreach (ParsedObjectReference reference in References)
            {
                if (other.Noun.HasValue)
                {
                    reference.Noun = other.Noun;
                }

                foreach (int adjective in other.Adjectives)
                {
                    if (!reference.Adjectives.Contains(adjective))
                    {
                        reference.Adjectives.Add(adjective);
                    }
                }
            }
        }
    }
}
