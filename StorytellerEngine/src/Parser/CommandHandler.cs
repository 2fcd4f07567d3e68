/*
 * Maps verb ids to actions; subclasses register handlers, and Execute runs the one for a verb,
 * returning false when none is registered.
 */
using System;
using System.Collections.Generic;

namespace StorytellerEngine.Parser
{

	public abstract class CommandHandler
	{
		private IDictionary<int, Action<CommandContext>> OnCommand { get; } = new Dictionary<int, Action<CommandContext>>();

		public virtual bool Execute(int verb, CommandContext cmdContext)
		{
			if (OnCommand.ContainsKey(verb))
			{
				OnCommand[verb](cmdContext);
				return true;
			}
			return false;
		}

		protected virtual void RegisterHandler(int verbid, Action<CommandContext> handler)
		{
			// Indexer assignment replaces an earlier handler for the same id.
			OnCommand[verbid] = handler;
		}
	}
}
