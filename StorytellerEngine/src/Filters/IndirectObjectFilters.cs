/*
 * Narrows the items matched as an indirect object by removing every ActorAbility, which includes
 * spells; the kept items stay in their original order.
 */
using StorytellerEngine.Filters;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.Parser.Dictionary;
using System.Linq;

namespace StorytellerEngine.Filters;
public class IndirectObjectFilters {
    /// <summary>
    /// The verb and preposition do not change the result, and an empty input gives an empty array.
    /// </summary>
    public Item[] Filter(int verb, int preposition, Item[] foundObjects) {
        return foundObjects
            .Where(o => !(o is ActorAbility))
            .ToArray();
    }

    private GameState GameState => GameContext.Instance.GameState;
    private Engine Engine => GameContext.Instance.Engine;
}
