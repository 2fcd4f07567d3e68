/*
 * Per-verb filters narrow the items the parser matched as a command's direct object. The
 * constructor registers four filters in a dictionary keyed by verb id. Filter looks up the verb
 * and runs its filter, or returns the input unchanged when none is registered. The spell and actor
 * filters prefer items of that kind but fall back to every match when none qualify. The take and
 * drop filters check the player's inventory through the shared game context and tell the player
 * when nothing remains.
 */
using StorytellerEngine.Filters;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.Parser.Dictionary;
using System.Collections.Generic;
using System.Linq;

namespace StorytellerEngine.Filters;

internal delegate Item[] VerbFilter(int verb, Item[] foundObjects);

internal sealed class VerbFilters {
    private Dictionary<int, VerbFilter> Filters { get; } = new();

    public VerbFilters() {
        Register(Verbs.Take, new VerbFilter(TakeFilter));
        Register(Verbs.Drop, new VerbFilter(DropFilter));
        Register(Verbs.Cast, new VerbFilter(SpellFilter));
        Register(Verbs.Talk, new VerbFilter(ActorFilter));
    }

    public void Register(int verb, VerbFilter filter) {
        // Indexer assignment, so registering the same verb again replaces its filter instead of
        // throwing.
        Filters[verb] = filter;
    }

    public Item[] Filter(int verb, Item[] foundObjects) {
        if (Filters.ContainsKey(verb)) {
            return Filters[verb].Invoke(verb, foundObjects);
        }
        return foundObjects; //No filter
    }

    /// <summary>
    /// Example: for cast, a spell and a scroll yield just the spell, while a scroll alone is
    /// returned unchanged.
    /// </summary>
    private Item[] SpellFilter(int verb, Item[] foundObjects) {
        if(!foundObjects.Any(o => o is Spell)) {
            return foundObjects;
        }
        return foundObjects.Where(o => o is Spell).ToArray();
    }

    private Item[] ActorFilter(int verb, Item[] foundObjects) {
        if (!foundObjects.Any(o => o is Actor)) {
            return foundObjects;
        }
        return foundObjects.Where(o => o is Actor).ToArray();
    }

    private Item[] TakeFilter(int verb, Item[] foundObjects) {
        // With no inventory nothing is held yet, so every match is kept.
        if(GameState.Player.Contents == null) {
            return foundObjects;
        }

        var found = foundObjects
            .Where(obj => !GameState.Player.Contains(obj))
            .ToArray();
        // The empty array is still returned after the message, so no item stays as the target.
        if(found.Length == 0) {
            Engine.Say("You already have every such object in your posession.");
        }
        return found;
    }

    private Item[] DropFilter(int verb, Item[] foundObjects) {
        // Dropping needs an inventory, so without one nothing qualifies and no message is said.
        if (GameState.Player.Contents == null) {
            return new Item[0];
        }

        var found = foundObjects
            .Where(obj => GameState.Player.Contains(obj))
            .ToArray();
        if (found.Length == 0) {
            Engine.Say("You do not have any such object with you, so dropping is not an option.");
        }
        return found;
    }

    /// <summary>
    /// Both are resolved from the shared context on each access rather than cached.
    /// </summary>
    private GameState GameState => GameContext.Instance.GameState;
    private Engine Engine => GameContext.Instance.Engine;
}
