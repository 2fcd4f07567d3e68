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
}

/// <summary>
/// Implement this interface to receive status-information from the engine. Intended for UI-updates.
/// </summary>
public interface IUIIntegrationService
{
    void OnEngineStateChanged(EngineState state);
}
