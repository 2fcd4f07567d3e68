using System.Reflection;
using Newtonsoft.Json.Linq;
using StorytellerEngine.Dialog;
using StorytellerEngine.GameEntities;

namespace StorytellerEngine.GameLibrary;

/// <summary>
/// Builds the world from the JSON files and the actor dialogs embedded in a game assembly
/// (data/world/*.json, data/dialogs/&lt;ActorId&gt;.dlg).
/// </summary>
public static class GameEntityLoader
{
    /// <summary>
    /// Searched for entity classes before the engine.
    /// </summary>
    private static readonly List<Assembly> sources = new List<Assembly>();

    public static void RegisterGameEntitySource<T>()
    {
        if (!sources.Contains(typeof(T).Assembly))
            sources.Add(typeof(T).Assembly);
    }

    public static void LoadFrom<T>(GameState state)
    {
        var assembly = typeof(T).Assembly;
        var names = assembly.GetManifestResourceNames();
        Load(state,
            names.Where(n => n.EndsWith(".json")).Select(n => new StreamReader(assembly.GetManifestResourceStream(n)).ReadToEnd()),
            // "LazyWizardGuide.Game.data.dialogs.Cat.dlg" belongs to the actor "Cat".
            names.Where(n => n.EndsWith(".dlg")).ToDictionary(n => n[..^4].Split('.').Last(), n => assembly.GetManifestResourceStream(n)));
    }

    /// <summary>
    /// Each text is a JSON array of entities. All entities are created before any is placed, so a
    /// location may name an entity of a later file.
    /// </summary>
    internal static void Load(GameState state, IEnumerable<string> worldJson, IDictionary<string, Stream> dialogs)
    {
        var created = new List<(Item item, GameEntityDescription desc)>();
        foreach (var entity in worldJson.SelectMany(json => JArray.Parse(json).Cast<JObject>()))
        {
            var desc = new GameEntityDescription();
            foreach (var property in entity.Properties())
            {
                if (property.Name == "exits")
                    desc.Exits = ((JObject)property.Value).Properties().ToDictionary(e => Enum.Parse<RoomDirections>(e.Name), e => ToExit((string)e.Value));
                else
                    desc.Properties[property.Name] = (string)property.Value;
            }

            var id = desc.GetProperty("id");
            var item = (Item)Activator.CreateInstance(FindClass(desc.GetProperty("class", id)), id);
            item.CreateFromDescription(desc);
            item.Words = desc.GetProperty("words") is string words ? new[] { ToItemWords(words) } : null;
            state.AllGameObjects[id] = item;
            created.Add((item, desc));
        }

        foreach (var (item, desc) in created)
        {
            var location = desc.GetProperty("location");
            if (location == null)
                continue;

            // "__Player__" is the player's id, so the player's inventory is found like any container.
            var container = state.Find<Container>(location) ?? throw new InvalidOperationException($"{item.InternalId}: no container {location}");
            if (item is Actor actor && container is Room room)
                actor.EnterNewLocation(room, RoomDirections.None);
            else
                // Without a position the container chooses its own (in, or on for an "on" container).
                container.AddContent(item, desc.GetProperty("position") is string position ? Enum.Parse<ItemState>(position) : null);
        }

        foreach (var (actorId, dialog) in dialogs)
        {
            var actor = state.Find<Actor>(actorId) ?? throw new InvalidOperationException($"No actor {actorId} for its dialog");
            actor.Dialog = ActorDialog.Load(dialog);
        }
    }

    /// <summary>
    /// "adjectives, nouns": the words before the comma are adjectives, those after it nouns; without
    /// a comma all are nouns.
    /// </summary>
    internal static ItemWords ToItemWords(string words)
    {
        var dictionary = GameContext.Instance.Dictionary;
        var comma = words.IndexOf(',');
        string[] split(string s) => s.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return new ItemWords(
            split(words[(comma + 1)..]).Select(dictionary.AddNoun).ToArray(),
            split(comma < 0 ? "" : words[..comma]).Select(dictionary.AddAdjective).ToArray());
    }

    /// <summary>
    /// "DestinationId Flag Flag..." with ExitFlags names.
    /// </summary>
    private static Room.RoomExit ToExit(string value)
    {
        var parts = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return new Room.RoomExit(parts[0], parts.Skip(1).Aggregate(ExitFlags.None, (flags, flag) => flags | Enum.Parse<ExitFlags>(flag)));
    }

    private static Type FindClass(string name)
        => sources.Append(typeof(Item).Assembly).SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Item).IsAssignableFrom(t))
           ?? throw new InvalidOperationException($"No entity class {name}");
}
