using StorytellerEngine.GameEntities;

namespace StorytellerEngine.Events;

/// <summary>
/// A named timer or per-turn event, which can be tied to one item.
/// </summary>
public sealed class GameEvent
{
    /// <summary>
    /// Counter and LastFired use seconds for timed events and turns for daemon events, so values
    /// from one type cannot be compared with the other.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Counter either holds a countdown, or a count up.
    /// 
    /// For Timed events it will hold the countdown in seconds.
    /// For Daemon events it will count up in turns.
    /// </summary>
    public int Counter { get; set; }

    /// <summary>
    /// Holds the time or turns since the event was last fired.
    /// 
    /// For timed events, it holds the time as of the time when the event was last executed.
    /// For daemon events, it holds the turn count when the event was last executed.
    /// </summary>
    public int LastFired { get; set; }

    /// <summary>
    /// The game event type.
    /// </summary>
    public GameEventType Type { get; set; }

    /// <summary>
    /// Set if this event is scoped to a specific item
    /// </summary>
    public Item Owner { get; set; }
}
