using StorytellerEngine.GameEntities;

namespace StorytellerEngine.GameLibrary;

/// <summary>
/// A saved game as written to JSON by GameState.Save. The achievement file uses the same class
/// with only SaveGameVersion and Achievements filled.
/// </summary>
public class GameStateData
{
    /// <summary>
    /// A save is only restored when this equals the game's SaveGameVersion.
    /// </summary>
    public string SaveGameVersion { get; set; }

    /// <summary>
    /// Game flags, item flags and the keys of Once actions.
    /// </summary>
    public List<string> Flags { get; set; }
    public int CurrentScore { get; set; }
    public int CurrentTurn { get; set; }
    public double ElapsedSeconds { get; set; }
    public RoomDescriptionMode RoomDescriptionMode { get; set; }
    public ExitDescriptionMode ExitDescriptionMode { get; set; }

    /// <summary>
    /// The player's own data (its room is the "Location" entry); the player is not among Objects.
    /// </summary>
    public GameObjectData Player { get; set; }

    /// <summary>
    /// Pending triggers and running daemons, in the order they fire.
    /// </summary>
    public List<GameEventData> Events { get; set; }

    /// <summary>
    /// Item.Save data of every game object by internal id.
    /// </summary>
    public Dictionary<string, GameObjectData> Objects { get; set; }

    public List<Achievement> Achievements { get; set; }
}

/// <summary>
/// A saved GameEvent; the owner is stored by its internal id.
/// </summary>
public class GameEventData
{
    public string OwnerId { get; set; }
    public string Name { get; set; }
    public GameEventType Type { get; set; }
    public int Counter { get; set; }
    public int LastFired { get; set; }
}
