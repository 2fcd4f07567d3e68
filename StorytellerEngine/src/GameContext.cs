using StorytellerEngine.Parser;
using StorytellerEngine.GameLibrary;

namespace StorytellerEngine;

/// <summary>
/// Game context. Methods and members accessing and mutating global mutable state. DO NOT add 
/// any other functionality, this object has a single responsibility.
/// </summary>
public sealed class GameContext
{ 
    /// <summary>
    /// Single shared instance; creating it also builds the dictionary, the parser and the first
    /// game state.
    /// </summary>
    public static GameContext Instance { get; } = new GameContext();

    public ParserDictionary Dictionary { get; private set; }

    public ICommandParser Parser { get; private set; }

    public GameState GameState { get; private set; }

    public GameLib Game { get; internal set; }

    public Engine Engine { get; internal set; }

    private GameContext()
    {
        this.Dictionary = new ParserDictionary();
        this.Parser = new EnglishCommandParser();
        this.GameState = new GameState(this);
    }

    /// <summary>
    /// Only the game state is replaced; the dictionary, parser, Game and Engine are kept.
    /// </summary>
    internal void Reset()
    {
        this.GameState = new GameState(this);
    }
}
