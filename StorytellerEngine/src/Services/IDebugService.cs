using System;

namespace StorytellerEngine.Services;

/// <summary>
/// Service for logging to any kind of debugging-mechanism, doens't have to be a console.
/// </summary>
public interface IDebugService
{
    /// <summary>
    /// Text for debug output only, not for the player.
    /// </summary>
    void OnWriteLine(string str);
    void OnParseCommand(string str);
    void OnException(string explain, Exception x);
}
