namespace StorytellerEngine;

public enum EngineParseMode {
    Normal,
    MultiTargetObject,
    MultiTargetIndirectObject,
    Dialog,
    YesNo,
    WaitForReturn
}

public enum GameEventType {
    Trigger,
    Daemon
}

/// <summary>
/// FirstLong gives the long text on the first visit and the short one afterwards.
/// </summary>
public enum RoomDescriptionMode {
    AlwaysShort,
    FirstLong,
    AlwaysLong,
}
