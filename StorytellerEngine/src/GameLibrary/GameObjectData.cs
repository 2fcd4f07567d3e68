using Newtonsoft.Json.Linq;
using StorytellerEngine.GameEntities;

namespace StorytellerEngine.GameLibrary;

/// <summary>
/// The saved state of one game object, written by Item.Save and read by Item.Restore. It goes
/// through JSON, so after a load the ObjectState values are what Json.NET gives back: strings,
/// bools, longs for numbers and enums, and JArray for arrays.
/// </summary>
public class GameObjectData
{
    public ItemState ItemState { get; set; }

    public Dictionary<string, object> ObjectState { get; set; } = new Dictionary<string, object>();

    public T[] GetArrayFromObjectState<T>(string key)
    {
        var value = ObjectState[key];
        return value is JToken token ? token.ToObject<T[]>() : (T[])value;
    }

    public bool GetBoolFromObjectState(string key)
    {
        return Convert.ToBoolean(ObjectState[key]);
    }
}
