using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.GameLibrary.DSL;

namespace StorytellerEngine;

/// <summary>
/// Creates entities in code instead of the world data. Each one is added to the game state and gets
/// its words; it is not placed anywhere.
/// </summary>
public static class DSL
{
    /// <summary>
    /// The item's words come from its [Words] attributes.
    /// </summary>
    public static T CreateItem<T>(GameState state) where T : Item, new()
        => Register(state, new T());

    /// <summary>
    /// The spell's id is its class name; its words come from its [Words] attributes.
    /// </summary>
    public static Spell CreateSpell(GameState state, Func<string, Spell> factory)
        => Register(state, factory(factory(null).GetType().Name));

    public static Item CreateSimpleItem(GameState state, string internalId, string longDescription, string words)
    {
        var item = new Item(internalId)
        {
            ShortDescription = internalId,
            LongDescription = longDescription,
            Words = new[] { GameEntityLoader.ToItemWords(words) },
        };
        state.AllGameObjects[internalId] = item;
        return item;
    }

    private static T Register<T>(GameState state, T item) where T : Item
    {
        item.Words = WordsAttribute.GetWords(item)?.Select(GameEntityLoader.ToItemWords).ToArray();
        state.AllGameObjects[item.InternalId] = item;
        return item;
    }
}
