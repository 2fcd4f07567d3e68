using StorytellerEngine.GameEntities;

namespace StorytellerEngine.GameLibrary;

/// <summary>
/// The data of one entity as the world files give it: string properties by key and, for rooms and
/// doors, the exits. A missing property gives the default.
/// </summary>
public class GameEntityDescription
{
    public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

    /// <summary>
    /// Null when the entity has no "exits".
    /// </summary>
    public Dictionary<RoomDirections, Room.RoomExit> Exits { get; set; }

    public string GetProperty(string name, string defaultValue = null)
        => Properties.TryGetValue(name, out var value) ? value : defaultValue;

    public int GetIntProperty(string name, int defaultValue = 0)
        => Properties.TryGetValue(name, out var value) ? int.Parse(value) : defaultValue;

    /// <summary>
    /// "true" or "false" in any case; anything else throws.
    /// </summary>
    public bool GetBoolProperty(string name, bool defaultValue = false)
        => Properties.TryGetValue(name, out var value) ? bool.Parse(value) : defaultValue;
}
