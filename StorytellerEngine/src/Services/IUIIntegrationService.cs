using System.Linq;

namespace StorytellerEngine.Services;

public enum EngineState
{
    Terminated,
    Running,
    /// <summary>
    /// Ended is 100, so it stays apart from the running and terminated states.
    /// </summary>
    Ended = 100,
    /// <summary>
    /// The engine no longer runs: the same value as Terminated, so input after "quit" is ignored
    /// (Engine.IsEngineRunning), while Ended still waits for ENTER.
    /// </summary>
    None = Terminated,
}

/// <summary>
/// Implement this interface to receive status-information from the engine. Intended for UI-updates.
/// </summary>
public interface IUIIntegrationService
{
    void OnEngineStateChanged(EngineState state);
}
