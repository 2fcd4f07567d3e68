/*
 * Extension methods for declaring rooms in code. They place an actor in a room and fill a room's
 * exit dictionary with one call per direction. Each exit stores the simple class name of the
 * target room type, without namespace, as its destination id. Code such as WandererActor.WanderNow
 * later looks rooms up with Find by that id.
 */
using System.Diagnostics.CodeAnalysis;
using StorytellerEngine.GameEntities;
using static StorytellerEngine.GameEntities.Room;

namespace StorytellerEngine.GameLibrary.DSL;

[SuppressMessage("ReSharper", "UnusedMember.Global")]
public static class RoomDSL
{
    public static TRoom AddActor<TRoom>(this TRoom room, Actor actor, RoomDirections entryDirection) where TRoom : Room
    {
        // Goes through EnterNewLocation so the room is told the actor entered. The room is
        // returned so calls can be chained.
        actor.EnterNewLocation(room, entryDirection);
        return room;
    }

    public static void To<T>(this Dictionary<RoomDirections, RoomExit> exits, RoomDirections direction, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(direction, new RoomExit(typeof(T).Name, flags));

    public static void DownTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.Down, new RoomExit(typeof(T).Name, flags));

    public static void UpTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.Up, new RoomExit(typeof(T).Name, flags));
    
    public static void InTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.In, new RoomExit(typeof(T).Name, flags));

    public static void OutTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.Out, new RoomExit(typeof(T).Name, flags));

    public static void NorthTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.North, new RoomExit(typeof(T).Name, flags));

    public static void NorthEastTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.NorthEast, new RoomExit(typeof(T).Name, flags));

    public static void EastTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.East, new RoomExit(typeof(T).Name, flags));

    public static void SouthEastTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.SouthEast, new RoomExit(typeof(T).Name, flags));

    public static void SouthTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.South, new RoomExit(typeof(T).Name, flags));

    public static void SouthWestTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.SouthWest, new RoomExit(typeof(T).Name, flags));

    public static void WestTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.West, new RoomExit(typeof(T).Name, flags));

    public static void NorthWestTo<T>(this Dictionary<RoomDirections, RoomExit> exits, ExitFlags flags = ExitFlags.None) where T : Room
        => exits.Add(RoomDirections.NorthWest, new RoomExit(typeof(T).Name, flags));
}
