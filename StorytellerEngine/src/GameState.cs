using System.Reflection;
using StorytellerEngine.Events;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameLibrary;

namespace StorytellerEngine;

/// <summary>
/// The state of one running game: every entity by id, the player, flags, score, turns, triggers
/// and daemons, achievements and the time played. GameContext.Reset replaces it with a fresh one.
/// </summary>
public class GameState
{
    private readonly HashSet<string> flags = new HashSet<string>();
    private readonly List<GameEvent> events = new List<GameEvent>();
    private DateTime timeCounterStarted = DateTime.UtcNow;
    private double elapsedBeforeStart;

    public GameState(GameContext context)
    {
        Context = context;
    }

    public GameContext Context { get; }
    public PlayerActor Player { get; private set; }
    public Dictionary<string, Item> AllGameObjects { get; } = new Dictionary<string, Item>();

    /// <summary>
    /// Items found in every room with the Inside or the Outside flag, such as the floor or the sky.
    /// </summary>
    public Dictionary<ItemFlags, List<Item>> CommonItems { get; } = new Dictionary<ItemFlags, List<Item>>
    {
        [ItemFlags.Inside] = new List<Item>(),
        [ItemFlags.Outside] = new List<Item>(),
    };

    public List<Achievement> Achievements { get; private set; } = new List<Achievement>();
    public Random Random { get; } = new Random();
    public int MaxScore { get; set; }
    public int CurrentScore { get; private set; }
    public int CurrentTurn { get; set; }
    public RoomDescriptionMode RoomDescriptionMode { get; set; } = RoomDescriptionMode.FirstLong;
    public ExitDescriptionMode ExitDescriptionMode { get; set; } = ExitDescriptionMode.NeverShown;

    #region Setup

    public void SetupPlayer()
    {
        Player = new PlayerActor();
        AllGameObjects[Player.InternalId] = Player;
    }

    /// <summary>
    /// A door is a room between rooms: it is put into every room whose exit leads to it, without
    /// being taken from the other one, so it can be used from both sides.
    /// </summary>
    public void SetupDoors()
    {
        foreach (var room in AllGameObjects.Values.OfType<Room>().ToArray())
        {
            foreach (var exit in room.Exits.Values)
            {
                if (Find<Door>(exit.DestinationId) is Door door)
                    room.AddContent(door, false);
            }
        }
    }

    public void SetupTimeCounter()
    {
        timeCounterStarted = DateTime.UtcNow;
        elapsedBeforeStart = 0;
    }

    public void SetupAchievements()
    {
        Achievements = Context.Game.Info.Achievements?.ToList() ?? new List<Achievement>();
    }

    public void PutPlayerInStartLocation()
    {
        PutPlayerInLocation(Context.Game.Info.StartroomName);
    }

    /// <summary>
    /// Enters the room even when the player's Location already names it (as after a restore), so it
    /// is described. A dark room is entered from the direction it remembers, so its way back stays.
    /// </summary>
    public void PutPlayerInLocation(string roomId)
    {
        var room = Find<Room>(roomId);
        if (Player.Location == room)
            Player.Location = null;

        Player.EnterNewLocation(room, (room as DarkRoom)?.LastEnteredDirection ?? RoomDirections.None);
    }

    #endregion

    #region Game objects

    /// <summary>
    /// With an id, the entity with that id (null if there is none or it is not a T). Without one,
    /// the first entity of exactly type T, else the first of a subclass of T.
    /// </summary>
    public T Find<T>(string internalId = null) where T : Item
    {
        if (internalId != null)
            return AllGameObjects.TryGetValue(internalId, out var item) ? item as T : null;

        return AllGameObjects.Values.FirstOrDefault(i => i.GetType() == typeof(T)) as T
               ?? AllGameObjects.Values.OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// True when the player carries a T, also inside something carried.
    /// </summary>
    public bool DoesPlayerHave<T>() where T : Item
    {
        bool holds(Container c) => c.Contents?.Any(i => i is T || (i is Container inner && holds(inner))) == true;
        return holds(Player);
    }

    /// <summary>
    /// Takes the item out of play. It stays in AllGameObjects, so a save records it as nowhere.
    /// </summary>
    public void RemoveItem(Item item)
    {
        item.Container?.RemoveContent(item);
        if (item is Actor actor)
            actor.Location = null;
        if (item is Wearable wearable)
            Player.Worn?.Remove(wearable);
    }

    /// <summary>
    /// Puts the replacement exactly where the old item was (same container and position; for an
    /// actor also the same room) and takes the old item out of play.
    /// </summary>
    public void SwapItems(Item oldItem, Item newItem)
    {
        var container = oldItem.Container;
        var position = oldItem.State & (ItemState.IsOn | ItemState.IsIn | ItemState.IsUnder | ItemState.IsBehind);
        var location = (oldItem as Actor)?.Location;

        RemoveItem(oldItem);
        RemoveItem(newItem);
        container?.AddContent(newItem, position == ItemState.None ? null : position);
        if (newItem is Actor newActor)
            newActor.Location = location;
    }

    public void MakeCommonItem(Item item)
    {
        AllGameObjects[item.InternalId] = item;

        // An item with neither flag is common to both kinds of room.
        var inside = item.HasFlag(ItemFlags.Inside);
        var outside = item.HasFlag(ItemFlags.Outside);
        if (inside || !outside)
            CommonItems[ItemFlags.Inside].Add(item);
        if (outside || !inside)
            CommonItems[ItemFlags.Outside].Add(item);
    }

    public RoomDirections InvertDirection(RoomDirections direction)
    {
        switch (direction)
        {
            case RoomDirections.North: return RoomDirections.South;
            case RoomDirections.South: return RoomDirections.North;
            case RoomDirections.NorthEast: return RoomDirections.SouthWest;
            case RoomDirections.SouthWest: return RoomDirections.NorthEast;
            case RoomDirections.East: return RoomDirections.West;
            case RoomDirections.West: return RoomDirections.East;
            case RoomDirections.SouthEast: return RoomDirections.NorthWest;
            case RoomDirections.NorthWest: return RoomDirections.SouthEast;
            case RoomDirections.Up: return RoomDirections.Down;
            case RoomDirections.Down: return RoomDirections.Up;
            case RoomDirections.In: return RoomDirections.Out;
            case RoomDirections.Out: return RoomDirections.In;
            default: return RoomDirections.None;
        }
    }

    #endregion

    #region Turns and events

    /// <summary>
    /// One turn: each trigger counts down and fires at zero; each daemon fires once its number of
    /// turns has passed since it last fired. Events fire in the order they were set.
    /// </summary>
    public void Update()
    {
        foreach (var ev in events.ToArray())
        {
            // An earlier handler of this turn may have stopped it.
            if (!events.Contains(ev))
                continue;

            if (ev.Type == GameEventType.Trigger)
            {
                if (--ev.Counter > 0)
                    continue;
                events.Remove(ev);
            }
            else
            {
                if (CurrentTurn - ev.LastFired < ev.Counter)
                    continue;
                ev.LastFired = CurrentTurn;
            }

            ev.Owner.TriggerEvent(ev.Name);
        }
    }

    /// <summary>
    /// Fires the item's TriggerEvent(name) once, after the given number of turns.
    /// </summary>
    public void SetTrigger(Item item, string name, int afterTurnCount)
    {
        AddEvent(item, name, GameEventType.Trigger, afterTurnCount);
    }

    public void StopTrigger(Item item, string name)
    {
        RemoveEvent(item, name, GameEventType.Trigger);
    }

    /// <summary>
    /// Fires the item's TriggerEvent(name) every given number of turns until KillDaemon.
    /// </summary>
    public void SetDaemon(Item item, string name, int everyTurnCount)
    {
        AddEvent(item, name, GameEventType.Daemon, everyTurnCount);
    }

    public void KillDaemon(Item item, string name)
    {
        RemoveEvent(item, name, GameEventType.Daemon);
    }

    private void AddEvent(Item item, string name, GameEventType type, int turns)
    {
        RemoveEvent(item, name, type);
        events.Add(new GameEvent { Owner = item, Name = name, Type = type, Counter = turns, LastFired = CurrentTurn });
    }

    private void RemoveEvent(Item item, string name, GameEventType type)
    {
        events.RemoveAll(e => e.Owner == item && e.Name == name && e.Type == type);
    }

    public void TriggerGlobalEvent(string name)
    {
        Context.Game.OnEvent(this, name);
    }

    #endregion

    #region Flags

    public bool HasGameFlag(string flag) => flags.Contains(flag);

    public void SetGameFlag(string flag) => flags.Add(flag);

    public void UnsetGameFlag(string flag) => flags.Remove(flag);

    public string GenerateInternalName(string prefix, string qualifier) => $"{prefix}:{qualifier}";

    /// <summary>
    /// Runs the action the first time the key is seen, and ifAlreadyExecuted after that. The key is
    /// kept with the flags, so it survives saving and restoring.
    /// </summary>
    public void Once(string key, Action action, Action ifAlreadyExecuted = null)
    {
        if (flags.Add(key))
            action();
        else
            ifAlreadyExecuted?.Invoke();
    }

    public bool HasOccured(string key) => flags.Contains(key);

    #endregion

    #region Score, achievements and time

    public void AddScore(int score = 1)
    {
        CurrentScore += score;
        UpdateTitle();
    }

    /// <summary>
    /// Marks the achievement and tells the player. One that can be achieved multiple times counts
    /// each distinct part once, up to MaxAchievedCount. Progress goes to the achievement file.
    /// </summary>
    public void Achieve(string achievementId, string part = null)
    {
        var achievement = Achievements.FirstOrDefault(a => a.InternalId == achievementId);
        if (achievement == null)
            return;

        if (achievement.CanBeAchievedMultipleTimes)
        {
            part ??= "";
            if (achievement.AchievedParts.Contains(part) || achievement.AchievedCounter >= achievement.MaxAchievedCount)
                return;
            achievement.AchievedParts.Add(part);
            achievement.AchievedCounter++;
        }
        else if (achievement.IsAchieved)
            return;

        achievement.IsAchieved = true;
        Context.Engine.Say($"{{yellow}}Achievement unlocked:{{}} {achievement}");
        Context.Engine.SaveAchievementProgress();
        UpdateTitle();
    }

    public GameStateData SaveOnlyAchievements()
    {
        return new GameStateData { SaveGameVersion = Context.Game.Info.SaveGameVersion, Achievements = Achievements };
    }

    /// <summary>
    /// Adds the saved progress to the current achievements; nothing achieved is taken back.
    /// </summary>
    public void RestoreOnlyAchievements(GameStateData data)
    {
        foreach (var saved in data?.Achievements ?? new List<Achievement>())
        {
            var achievement = Achievements.FirstOrDefault(a => a.InternalId == saved.InternalId);
            if (achievement == null || !saved.IsAchieved)
                continue;

            achievement.IsAchieved = true;
            foreach (var part in saved.AchievedParts.Where(p => !achievement.AchievedParts.Contains(p)))
                achievement.AchievedParts.Add(part);
            achievement.AchievedCounter = achievement.AchievedParts.Count;
        }
    }

    /// <summary>
    /// Seconds played, including the time of the game this one was restored from.
    /// </summary>
    public double GetElapsed()
    {
        return elapsedBeforeStart + (DateTime.UtcNow - timeCounterStarted).TotalSeconds;
    }

    private void UpdateTitle()
    {
        if (Player?.Location != null)
            Context.Engine?.UpdateTitle();
    }

    #endregion

    #region Save and restore

    public GameStateData Save()
    {
        return new GameStateData
        {
            SaveGameVersion = Context.Game.Info.SaveGameVersion,
            Flags = flags.ToList(),
            CurrentScore = CurrentScore,
            CurrentTurn = CurrentTurn,
            ElapsedSeconds = GetElapsed(),
            RoomDescriptionMode = RoomDescriptionMode,
            ExitDescriptionMode = ExitDescriptionMode,
            Player = Player.Save(),
            Events = events.Select(e => new GameEventData { OwnerId = e.Owner.InternalId, Name = e.Name, Type = e.Type, Counter = e.Counter, LastFired = e.LastFired }).ToList(),
            Objects = AllGameObjects.Values
                .Where(i => i.GetType().GetCustomAttribute<SerializeDataAttribute>()?.Method != SaveMethod.None)
                .ToDictionary(i => i.InternalId, i => i.Save()),
            Achievements = Achievements,
        };
    }

    /// <summary>
    /// Applies a save to a freshly built world. Flags come first, so Once-guarded rewards do not
    /// run again while objects are restored. Containers take back their contents; then every
    /// object is checked against its data (an object saved in no container leaves its current
    /// one) and gets its saved state again, since moving items clears their position state. The
    /// engine places the player afterwards.
    /// </summary>
    public void Restore(GameStateData data)
    {
        flags.Clear();
        flags.UnionWith(data.Flags ?? new List<string>());

        var saved = (data.Objects ?? new Dictionary<string, GameObjectData>())
            .Select(kvp => (item: Find<Item>(kvp.Key), data: kvp.Value))
            .Where(s => s.item != null)
            .Append((item: (Item)Player, data: data.Player))
            .ToArray();

        foreach (var (item, objectData) in saved)
            item.Restore(this, objectData);

        foreach (var (item, objectData) in saved)
        {
            if (!item.ValidateState(this, objectData) && objectData.ObjectState.TryGetValue("Container", out var containerId))
                Find<Container>(containerId as string)?.AddContent(item);
            item.State = objectData.ItemState;
        }

        CurrentScore = data.CurrentScore;
        CurrentTurn = data.CurrentTurn;
        RoomDescriptionMode = data.RoomDescriptionMode;
        ExitDescriptionMode = data.ExitDescriptionMode;
        timeCounterStarted = DateTime.UtcNow;
        elapsedBeforeStart = data.ElapsedSeconds;

        events.Clear();
        foreach (var ev in data.Events ?? new List<GameEventData>())
        {
            var owner = Find<Item>(ev.OwnerId);
            if (owner != null)
                events.Add(new GameEvent { Owner = owner, Name = ev.Name, Type = ev.Type, Counter = ev.Counter, LastFired = ev.LastFired });
        }

        RestoreOnlyAchievements(data);
    }

    #endregion
}
