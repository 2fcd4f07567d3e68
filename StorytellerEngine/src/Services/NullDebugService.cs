/*
 * Implements the debug service with methods that ignore every call.
 */
using System;

namespace StorytellerEngine.Services
{
	public class NullDebugService : IDebugService
	{
		public void OnException(string explain, Exception x)
		{
		}

		public void OnParseCommand(string str)
		{
		}

		public void OnWriteLine(string str)
		{
		}
	}
}
