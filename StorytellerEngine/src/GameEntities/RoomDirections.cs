namespace StorytellerEngine.GameEntities;

/// <summary>
/// Northeast, Northwest, O and U are the game's spellings of NorthEast, NorthWest, Out and Up,
/// with the same values. For equal values .NET picks the printed name by a binary search over the
/// sorted values; with this member order ToString() gives the full names ("out", "up" in lower
/// case), which the room exit list and leave messages print.
/// </summary>
public enum RoomDirections
{
    None,
    North,
    NorthEast,
    East,
    SouthEast,
    South,
    SouthWest,
    West,
    NorthWest,
    Up,
    Down,
    In,
    Out,

    Northeast = NorthEast,
    Northwest = NorthWest,
    O = Out,
    U = Up,
}
