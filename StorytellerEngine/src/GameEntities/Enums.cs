using System;

namespace StorytellerEngine.GameEntities;

public enum ActorState
{
    Normal,
    Sleeping,
    Dead,

    /// <summary>
    /// The game's name for Normal.
    /// </summary>
    Awake = Normal,
}

public enum DialDirection
{
    None,
    Left,
    Right,
}

/// <summary>
/// ExitFlags values match the ItemFlags Secret, Silent and SilentContainer bits, so those bits keep
/// one meaning for exits and items.
/// </summary>
[Flags]
public enum ExitFlags
{
    None = 0,
    Secret = 0x00100000,
    Silent = 0x00200000,
    NoEntry = 0x00400000,
    Secondary = 0x00800000,
}

/// <summary>
/// Backed by long because several flags lie above bit 31, such as HeldByMagic and the lie, sit and
/// size flags.
/// </summary>
[Flags]
public enum ItemFlags : long
{
    None = 0,

    Fixed = 0x00000001,
    Lockable = 0x00000002,
    Closable = 0x00000004,
    OutOfReach = 0x00000008,

    Transparent = 0x00000010,
    TooHeavy = 0x00000020,
    TooLarge = 0x00000040,

    Useless = 0x00000080,
    HeldByMagic = 0x1000000000,

    Dark = 0x00000100,
    Inside = 0x00000200,
    Outside = 0x00000400,
    HasWindow = 0x00000800,
    VisibleInDarkness = 0x00001000,
    AnnounceOpenClosed = 0x00002000,
    AnnounceContents = 0x00004000,

    Wearable = 0x00010000,
    WouldMakeMess = 0x00020000,

    Ability = 0x00040000,

    Secret = 0x00100000,
    Silent = 0x00200000,
    SilentContainer = 0x00400000,

    FitsActor = 0x00800000,

    OnContainer = 0x01000000,
    InContainer = 0x02000000,
    UnderContainer = 0x04000000,
    BehindContainer = 0x08000000,

    AllowOnContainer = 0x10000000,
    AllowInContainer = 0x20000000,
    AllowUnderContainer = 0x40000000,
    /// <summary>
    /// 0x80000000 is bit 31, which only fits as a positive value because the enum is long.
    /// </summary>
    AllowBehindContainer = 0x80000000,

    LieOn = 0x100000000,
    LieIn = 0x200000000,
    SitOn = 0x400000000,
    SitIn = 0x800000000,

    /// <summary>
    /// Size flags are separate bits, so more than one size can be set at once.
    /// </summary>
    Tiny = 0x10000000000,
    Small = 0x20000000000,
    Medium = 0x40000000000,
    Large = 0x80000000000,
    Huge = 0x100000000000,
    Gigantic = 0x200000000000,

    /// <summary>
    /// Other names for the flags above: the same bits, so they act as those flags.
    /// </summary>
    TransparentContainer = Transparent,
    OpenOrClosedContainer = Closable,
    CanOpen = Closable,
    Openable = Closable,
    CanBeDark = Dark,
    Immovable = Fixed,
    /// <summary>
    /// Things can be put on top of it.
    /// </summary>
    Surface = AllowOnContainer,

    /// <summary>
    /// Flags with no behaviour: some classes set or clear them, but nothing reads them.
    /// </summary>
    StaticIn = 0x400000000000,
    NotDetailed = 0x800000000000,
    Moveable = 0x1000000000000,
    Enterable = 0x2000000000000,
    Hidden = 0x4000000000000,
    IsPlural = 0x8000000000000,
    IsPreposition = 0x10000000000000,
    Portable = 0x20000000000000,
    InventoryBody = 0x40000000000000,
    IsCarryingContainer = 0x80000000000000,
    IsFurnitureContainer = 0x100000000000000,
}

/// <summary>
/// Locked, Closed and LightsOn reuse the bit values of Lockable, Closable and Dark in ItemFlags.
/// </summary>
[Flags]
public enum ItemState
{
    None = 0,

    Locked = 0x00000002,
    Closed = 0x00000004,
    LightsOn = 0x00000100,
    TurnedOn = 0x00001000,
    Pulled = 0x00002000,

    Sitting = 0x00100000,
    Lying = 0x00200000,
    /// <summary>
    /// The IsOn to IsBehind bits match the OnContainer to BehindContainer bits in ItemFlags.
    /// </summary>
    IsOn = 0x01000000,
    IsIn = 0x02000000,
    IsUnder = 0x04000000,
    IsBehind = 0x08000000,

    Visited = 0x10000000,
    Found = 0x20000000,
    Examined = 0x40000000,

    /// <summary>
    /// The game's names for LightsOn and, on a portal, Closed: a blocked portal cannot be entered.
    /// </summary>
    Lit = LightsOn,
    Blocked = Closed,
}
