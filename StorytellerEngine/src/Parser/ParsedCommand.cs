namespace StorytellerEngine.Parser
{
    public class ParsedCommand
    {
        public int Verb { get; set; }
        /// <summary>
        /// A helper word or a second verb ("turn dial left", "go north"); 0 when none.
        /// </summary>
        public int VerbParameter { get; set; }
        public int? Determiner { get; set; }
        public int? Postposition { get; set; }
        public string HelpTopic { get; set; }
        /// <summary>
        /// The word taken by an AnyWord or AnyNumber token, as typed.
        /// </summary>
        public string Arg { get; set; }
        public int? Preposition { get; set; }
        public int? IndirectPreposition { get; set; }
        public ParsedObjectReferences DirectObject { get; set; }
        public ParsedObjectReferences IndirectObject { get; set; }
    }
}
