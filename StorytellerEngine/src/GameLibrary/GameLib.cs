using StorytellerEngine.GameEntities;

namespace StorytellerEngine.GameLibrary;

/// <summary>
/// Base of a game: it supplies the game information and builds the world. The hooks let the game
/// react to global events and veto interactions or moves; the defaults let everything go ahead.
/// </summary>
public abstract class GameLib
{
    public abstract IGameInformation Info { get; }

    public abstract void InitializeGameWorld(GameState game);

    /// <summary>
    /// Receives the names passed to GameState.TriggerGlobalEvent.
    /// </summary>
    protected internal virtual void OnEvent(GameState game, string name)
    {
    }

    protected internal virtual void OnTheEnd(GameState game)
    {
    }

    /// <summary>
    /// True lets the interaction go ahead. The item is null for "take all".
    /// </summary>
    protected internal virtual bool OnBeforeInteract(Item item) => true;

    /// <summary>
    /// True lets the player leave the room in that direction.
    /// </summary>
    protected internal virtual bool OnBeforeLeave(Room room, RoomDirections direction) => true;
}
