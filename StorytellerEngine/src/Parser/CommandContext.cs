/*
 * Holds one parsed command: a verb id, optional direct and indirect prepositions, items, a
 * free-text argument and a help topic. Handlers test it with IsVerb, and GetHandlerCode turns it
 * into a string key.
 */
using StorytellerEngine.GameEntities;

namespace StorytellerEngine.Parser
{
	public class CommandContext
	{
		
		public int Verb { get; set; }
		public int? Postposition { get; internal set; }
		public int VerbParameter { get; set; }
		public string? HelpTopic { get; set; }
		public string? Argument { get; set; }
		public int? Preposition { get; set; }
		public Item? Object { get; set; }
		public int? IndirectPreposition { get; set; }
		public Item? IndirectObject { get; internal set; }
		public bool NoPrepositions => (Preposition == null) && (IndirectPreposition == null);

		public bool IsVerb(int verb) => (Verb == verb) && NoPrepositions;

		public bool IsVerb(int verb, int preposition) => (Verb == verb) && (Preposition == preposition);

		/// <summary>
		/// Returns "12" for verb 12 alone, "12-3" with only preposition 3, or "12--5-" plus the
		/// item's InternalId with indirect preposition 5 and an indirect object; any other mix
		/// gives null.
		/// </summary>
		internal string? GetHandlerCode()
		{
			if (NoPrepositions)
			{
				return $"{Verb}";
			}

			if (IndirectPreposition == null && IndirectObject == null && Preposition != null)
			{
				return $"{Verb}-{Preposition}";
			}

			if (IndirectPreposition != null && IndirectObject != null)
			{
				return $"{Verb}--{IndirectPreposition}-{IndirectObject.InternalId}";
			}

			return null;
		}
	}
}
