/*
 * Defines the base game item. It loads its text, flags and states from a parsed description,
 * supplies grammar helpers for messages, saves and checks its state, and turns each parsed player
 * command into a call to one overridable On… handler. HandleCommand first tries handlers
 * registered at run time under string keys built from verb and preposition numbers. After that it
 * runs a long chain of verb and preposition tests, where only cast, examine, look at and read run
 * before the reachability check. Most default handlers print a stock refusal and return true, so
 * the command counts as handled. Game state and output are reached through GameContext.Instance,
 * so a current engine and game state must exist before any handler or Say/GameState helper runs.
 */
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Parser;
using StorytellerEngine.Parser.Dictionary;
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities;

/// <summary>
/// The debugger shows each item as its internal id followed by its short description, for example
/// lamp: brass lamp.
/// </summary>
[System.Diagnostics.DebuggerDisplay("{InternalId}: {ShortDescription}")]
public class Item
{
    #region Generic stuff for all items

    /// <summary>
    /// These are the letters that make ADesc choose "an" over "a". Only the first character of the
    /// short description is tested, and both upper and lower case are listed.
    /// </summary>
    private const string vowels = "aeiouAEIOU";

    /// <summary>
    /// These handlers take no argument and are keyed by a verb-only or verb-preposition string.
    /// HandleCommand consults them before any built-in verb test.
    /// </summary>
    private Dictionary<string, Func<bool>> simpleVerbHandlers = new Dictionary<string, Func<bool>>();
    /// <summary>
    /// These handlers receive the command's indirect object and are keyed by verb, indirect
    /// preposition and an item id string. They are consulted only when the handler code has no
    /// entry in simpleVerbHandlers.
    /// </summary>
    private Dictionary<string, Func<Item, bool>> complexVerbHandlers = new Dictionary<string, Func<Item, bool>>();

    public Item(string internalId)
    {
        // The internal id never changes after construction. It prefixes every Once and HasOccured
        // key and every item flag name, so two items sharing an id would share those Once records.
        InternalId = internalId;
    }

    /// <summary>
    /// Returns true if the current item has a certain ItemFlag.
    /// </summary>
    /// <param name="flag">The flag to check for.</param>
    /// <returns>True if the flag is found, false otherwise.</returns>
    public bool HasFlag(ItemFlags flag)
    {
        // Returns true when any bit of the argument is set on the item. A combined argument such
        // as TooHeavy | TooLarge therefore asks whether either flag is present, not whether both
        // are.
        return (Flags & flag) > 0;
    }

    /// <summary>
    /// Adds the flags and returns the item, so a new item can be set up in one expression.
    /// </summary>
    public Item WithFlags(ItemFlags flags)
    {
        // Bits are OR-ed in, so flags already set stay set, and calling it twice with the same
        // value changes nothing.
        Flags |= flags;
        return this;
    }

    /// <summary>
    /// Returns true if the current item has a certain ItemState.
    /// </summary>
    /// <param name="state">The state to check for.</param>
    /// <returns>True if the state is found, false otherwise.</returns>
    public bool HasState(ItemState state)
    {
        // This is the same any-bit test as HasFlag, applied to State instead of Flags.
        return (State & state) > 0;
    }

    /// <summary>
    /// Adds an ItemState to the current item.
    /// </summary>
    /// <param name="newState">The state to add.</param>
    public void SetState(ItemState newState)
    {
        // OR-ing keeps every other state bit, so several states such as Closed and Locked can be
        // set at the same time.
        State |= newState;
    }

    /// <summary>
    /// Removes an ItemState from the current item.
    /// </summary>
    /// <param name="oldState">The state to remove.</param>
    public void UnsetState(ItemState oldState)
    {
        // Clears only the given bits. Clearing a state that is not set leaves State unchanged.
        State &= ~oldState;
    }

    /// <summary>
    /// Called when the engine is about to save the game.
    /// </summary>
    /// <returns>A GameObjectData to save.</returns>
    public GameObjectData Save()
    {
        // A fresh GameObjectData is filled by the virtual SaveItem. Subclasses add their own saved
        // fields by overriding SaveItem rather than Save.
        var ret = new GameObjectData();
        SaveItem(ret);
        return ret;
    }

    protected virtual void SaveItem(GameObjectData saveData)
    {
        // Only the state bits are written here, plus, when the item has a container, that
        // container's internal id. Flags and descriptions are not saved by this method.
        saveData.ItemState = State;

        if (Container != null)
        {
            // The Container key is left out for an item with no container. ValidateState reads
            // that absence as "should be in no container".
            saveData.ObjectState["Container"] = Container.InternalId;
        }
    }

    /// <summary>
    /// Called when the engine restores a previously saved game.
    /// </summary>
    /// <param name="data">Game object state to restore this item with.</param>
    public void Restore(GameState game, GameObjectData data)
    {
        // RestoreItem is the override point. The base version restores State only, so the
        // container id saved under Container is not reapplied here.
        RestoreItem(game, data);
    }

    protected virtual void RestoreItem(GameState game, GameObjectData data)
    {
        // Replaces all state bits with the saved ones, dropping any bits set since the item was
        // created.
        State = data.ItemState;
    }

    /// <summary>
    /// Called by the engine to validate the state of the item relative to the
    /// data it has been entered in to.
    /// </summary>
    /// <param name="game">Game state to check state against.</param>
    /// <param name="data">Item data to check against.</param>
    /// <returns>True if the item is in the expected state, false if not.</returns>
    public bool ValidateState(GameState game, GameObjectData data)
    {
        // Check container first.
        if (!(this is Door))
        {
            // Doors skip the container comparison entirely. When the saved data names a container,
            // the item is valid only if its current container has that id.
            if (data.ObjectState.ContainsKey("Container"))
            {
                // The as cast yields null if the stored value is not a string. A null then matches
                // only an item that has no container, because Container?.InternalId is also null
                // in that case.
                var containerInternalId = data.ObjectState["Container"] as string;
                if (Container?.InternalId != containerInternalId)
                {
                    return false;
                }
            }
            else
            {
                // A missing Container key is not treated as a failure. Instead, the item is pulled
                // out of whatever container holds it, so that it agrees with the saved data, and
                // validation continues.
                if (Container != null)
                {
                    // It should not be in any container.
                    Container.RemoveContent(this);
                }
            }
        }

        // Now perform further validations.
        return ValidateItemState(game, data);
    }

    /// <summary>
    /// Override hook for subclass checks. The base accepts any data, so without an override
    /// ValidateState's result rests on the container check alone.
    /// </summary>
    protected virtual bool ValidateItemState(GameState game, GameObjectData data)
    {
        return true;
    }

    /// <summary>
    /// Called by the engine when the Item is created from its description.
    /// </summary>
    /// <param name="desc">The description holding all data values defined.</param>
    protected internal virtual void CreateFromDescription(GameEntityDescription desc)
    {
        // sdesc is read through the indexer rather than GetProperty with a default, so unlike the
        // keys below it has no fallback value.
        ShortDescription = desc.Properties["sdesc"];
        // plural defaults to false. It drives ADesc and every singular/plural helper below, such
        // as IsOrAre and ItOrThem.
        IsShortDescriptionPlural = desc.GetBoolProperty("plural", false);

        // A missing ldesc leaves LongDescription null, and the base Describe passes that value
        // straight to Say.
        LongDescription = desc.GetProperty("ldesc", null);
        // A missing score becomes 0, which ItemPickedUp treats as no reward. A value that is not
        // an integer makes int.Parse throw, which aborts creation of the item.
        ScoreForPickingUp = int.Parse(desc.GetProperty("score", "0"));
        // A null or blank achievement name is skipped by ItemPickedUp.
        AchievementForPickingUp = desc.GetProperty("achievement", null);

        // TryParse leaves EntryDirection at its current value when the text is not a
        // RoomDirections name. An item whose direction stays None is refused by OnEnter.
        if (Enum.TryParse(desc.GetProperty("entryDirection", "None"), out RoomDirections entryDirection))
        {
            EntryDirection = entryDirection;
        }

        // Parse flags.
        var flagString = desc.GetProperty("flags", null);
        // Flag tokens are applied on top of the current Flags value, one at a time from left to
        // right. For example, "Fixed !Fixed" ends without Fixed, while "!Fixed Fixed" ends with
        // it.
        if (!string.IsNullOrWhiteSpace(flagString))
        {
            // Tokens are split on single spaces, so two spaces in a row produce an empty token
            // that fails to parse. Each token must be an exact, case-sensitive ItemFlags name, or
            // Enum.Parse throws.
            foreach (var flag in flagString.Split(' '))
            {
                // We can remove a flag completely
                // using !FixedLocation for instance.
                if (flag.StartsWith("!"))
                {
                    // Substring(1) drops the leading ! before parsing, and the complement then
                    // clears just those bits.
                    var flagVal = (ItemFlags)Enum.Parse(typeof(ItemFlags), flag.Substring(1));
                    Flags &= ~(flagVal);
                }
                else
                {
                    var flagVal = (ItemFlags)Enum.Parse(typeof(ItemFlags), flag);
                    Flags |= flagVal;
                }
            }
        }

        // Parse states.
        string stateString = desc.GetProperty("state", null);
        // States follow the same left-to-right token rules as flags, including ! for removal, but
        // are applied through SetState and UnsetState.
        if (!string.IsNullOrWhiteSpace(stateString))
        {
            foreach (var state in stateString.Split(' '))
            {
                if (state.StartsWith("!"))
                {
                    // We can use ! to unset a state.
                    UnsetState((ItemState)Enum.Parse(typeof(ItemState), state.Substring(1)));
                }
                else
                {
                    SetState((ItemState)Enum.Parse(typeof(ItemState), state));
                }
            }
        }
    }

    /// <summary>
    /// Retrieves the current short description for the Item. This is useful
    /// for items that take on a new identity after some action has been taken upon them.
    /// </summary>
    /// <returns>Current item short description.</returns>
    public virtual string GetShortDescription()
    {
        // The base returns the stored text. ADesc, TheDesc and every message built from them call
        // this method, so an override changes all of those messages at once.
        return ShortDescription;
    }

    /// <summary>
    /// Retrieves the current long description for the Item. This is useful for items
    /// that might have a different long description for some other state besides
    /// their default.
    /// 
    /// Override this method to provide a custom long description.
    /// </summary>
    /// <returns>Current item long description.</returns>
    public virtual string GetLongDescription()
    {
        // Returns the stored ldesc, which is null when the description gave none.
        return LongDescription;
    }

    /// <summary>
    /// Called when the player elects to see a room. This method is called
    /// after the engine prints the room's name.
    /// 
    /// Use it to tell the player more details about the room visually.
    /// </summary>
    /// <param name="byVerb">If the describe action was invoked by the player using a verb.</param>
    public virtual void Describe(bool byVerb = false)
    {
        // OnLookAt passes true for byVerb so that overrides can tell a player's look from other
        // calls. The base prints the long description either way.
        Say(GetLongDescription());
    }

    /// <summary>
    /// Builds a string that represents the A/An form of the local short description.
    /// </summary>
    public virtual string ADesc
    {
        get
        {
            string desc = GetShortDescription();
            // Plural items get no article, so "coins" is returned unchanged.
            if (IsShortDescriptionPlural)
                return desc;

            // desc[0] is read directly, so this needs a non-empty short description. Examples:
            // "apple" gives "an apple", "Egg" gives "an Egg", "lamp" gives "a lamp".
            if (vowels.IndexOf(desc[0]) > -1)
                return "an " + desc;

            return "a " + desc;
        }
    }

    /// <summary>
    /// Builds a string that represents the The form of the local short description.
    /// </summary>
    public virtual string TheDesc
    {
        get
        {
            // Always uses lowercase "the". Messages that begin a sentence call Capitalize on the
            // result.
            return "the " + GetShortDescription();
        }
    }

    /// <summary>
    /// IsOrAre, ItOrThem, SeemOrSeems and DoOrDoes all depend on IsShortDescriptionPlural. This
    /// keeps a stock message grammatical whichever item it names, such as "The coins are" versus
    /// "The lamp is".
    /// </summary>
    public virtual string IsOrAre
    {
        get
        {
            return IsShortDescriptionPlural ? "are" : "is";
        }
    }

    public virtual string ItOrThem
    {
        get
        {
            return IsShortDescriptionPlural ? "them" : "it";
        }
    }

    public virtual string SeemOrSeems
    {
        get
        {
            return IsShortDescriptionPlural ? "seem" : "seems";
        }
    }

    public virtual string DoOrDoes
    {
        get
        {
            return IsShortDescriptionPlural ? "do" : "does";
        }
    }

    /// <summary>
    /// Helper function that returns the singular or plural form of a word based on
    /// the value of the IsShortDescriptionPlural property.
    /// </summary>
    /// <param name="singular">Get this value to return if we're dealing with a singular item.</param>
    /// <param name="plural">Get this value to return if we're dealing with a plural item.</param>
    /// <returns></returns>
    public virtual string PluralHelper(string singular, string plural)
    {
        // Generic form of the helpers above for words they do not cover. For example,
        // PluralHelper("has", "have") returns "have" for a plural item.
        return IsShortDescriptionPlural ? plural : singular;
    }

    #endregion

    #region Object lib generic item stuff
    public string ShortDescription { get; set; }
    public bool IsShortDescriptionPlural { get; set; }
    public string LongDescription { get; set; }
    /// <summary>
    /// Points added on the first pickup only. A value of 0 or less gives nothing.
    /// </summary>
    public int ScoreForPickingUp { get; set; }
    /// <summary>
    /// Name of the achievement granted on the first pickup. A null or blank value grants nothing.
    /// </summary>
    public string AchievementForPickingUp { get; set; }
    /// <summary>
    /// Get-only: set by the constructor and used to build Once, HasOccured and item flag keys.
    /// </summary>
    public string InternalId { get; }
    /// <summary>
    /// Word groups the parser matches against. Null or empty means Matches never succeeds for this
    /// item.
    /// </summary>
    public ItemWords[] Words { get; set; }
    /// <summary>
    /// Behaviour bits from the description, tested with HasFlag. Unlike State, they are not written
    /// by Save.
    /// </summary>
    public ItemFlags Flags { get; set; }
    /// <summary>
    /// Runtime state bits, including Examined, Closed, Locked and the placement bits IsIn, IsOn,
    /// IsBehind and IsUnder. This is the value Save stores.
    /// </summary>
    public ItemState State { get; set; }
    /// <summary>
    /// Direction the player moves when entering the item with a bare "enter". None makes OnEnter
    /// refuse.
    /// </summary>
    public RoomDirections EntryDirection { get; set; }
    /// <summary>
    /// The item's current holder, where null means it has none. CanReach, GetReachabilityZone and
    /// the take and put checks all walk or compare this link.
    /// </summary>
    public Container Container { get; set; }

    internal bool Matches(int noun, IEnumerable<int> adjectives)
    {
        // The null check is needed because Any would throw on a null array. A single matching word
        // group is enough for a match.
        if (Words == null || Words.Length == 0)
            return false;

        return Words.Any(w => w.Matches(noun, adjectives));
    }

    #endregion

    #region Behavior related helpers

    protected void SetTrigger(string name, int afterTurnCount)
    {
        // Trigger and daemon helpers pass this item as the owner to GameState, together with the
        // name and a turn count.
        GameState.SetTrigger(this, name, afterTurnCount);
    }

    protected void StopTrigger(string name)
    {
        GameState.StopTrigger(this, name);
    }

    protected void SetDaemon(string name, int everyTurnCount)
    {
        GameState.SetDaemon(this, name, everyTurnCount);
    }

    protected void KillDaemon(string name)
    {
        GameState.KillDaemon(this, name);
    }

    internal void TriggerEvent(string name)
    {
        // Internal entry point that forwards a named event to OnEvent. The base OnEvent does
        // nothing, so an item reacts to events only if a subclass overrides it.
        OnEvent(name);
    }

    protected virtual void OnEvent(string name)
    {
    }

    protected static void Say(string s)
    {
        // Static, so it can be called from any item code. It writes through the engine of the
        // current GameContext.
        GameContext.Instance.Engine.Say(s);
    }

    /// <summary>
    /// Performs an action and marks it as having been performed. This is quite helpful
    /// for scenarios like throwing a treat for a dog. First time you throw the treat
    /// it gets thrown away, second and subsequent times the logic associated with it
    /// is skipped and instead a message is displayed to the player that the treat
    /// was already thrown away.
    /// </summary>
    /// <param name="name">
    /// The "name" to flag this as being in addition to the item id. Make sure to
    /// use this once per action that you want to flag as being performed once.
    /// </param>
    /// <param name="action">The action to take once.</param>
    protected void Once(string name, Action action)
    {
        // Keys are scoped by item id. For example, item lamp with name PickupScore gives
        // "(id:lamp).PickupScore", so equal names on items with different ids do not collide.
        GameState.Once($"(id:{InternalId}).{name}", action, null);
    }

    protected void Once(string name, Action action, Action ifAlreadyExecuted)
    {
        // Uses the same key format. ifAlreadyExecuted is passed to GameState.Once for the repeat
        // case.
        GameState.Once($"(id:{InternalId}).{name}", action, ifAlreadyExecuted);
    }

    protected bool HasOccured(string name)
    {
        // Builds the same key that Once builds for that name, so a Once and a HasOccured with the
        // same name refer to one record.
        return GameState.HasOccured($"(id:{InternalId}).{name}");
    }

    protected void SayOnce(string s)
    {
        // The key is the text itself, so the flag still matches after a save is restored in
        // another process, where string hash codes differ.
        var id = $"sayonce_{s}";
        // Because the text itself is the qualifier, two SayOnce calls on the same item with
        // identical text print only the first time.
        if (!HasItemFlag(id))
        {
            // The flag is set before printing.
            SetItemFlag(id);
            Say(s);
        }
    }

    protected virtual void SayFixedItem(string defaultFixed = null)
    {
        // The default ending reads "you cannot take it." or "you cannot take them." Callers
        // passing their own ending must include the final punctuation.
        if (defaultFixed == null)
        {
            defaultFixed = $"you cannot take {ItOrThem}.";
        }
        // Only the first matching reason is printed, checked in the order TooHeavy, TooLarge,
        // OutOfReach, WouldMakeMess, HeldByMagic, Useless. defaultFixed is used only when none of
        // these flags is set and no actor holds the item.
        if (HasFlag(ItemFlags.TooHeavy))
            Say($"{TheDesc.Capitalize()} {IsOrAre} way too heavy to be hauled around.");
        else if (HasFlag(ItemFlags.TooLarge))
            Say($"{TheDesc.Capitalize()} {IsOrAre} too large to carry around comfortably.");
        else if (HasFlag(ItemFlags.OutOfReach))
            Say($"{TheDesc.Capitalize()} {IsOrAre} way too far away, no way you can touch {ItOrThem}.");
        else if (HasFlag(ItemFlags.WouldMakeMess))
            Say($"You don't really want to create a mess by moving {TheDesc} around.");
        else if (HasFlag(ItemFlags.HeldByMagic))
            Say($"It looks and feels as if {TheDesc} is held in place by magic, it cannot be moved.");
        else if (HasFlag(ItemFlags.Useless))
            Say($"{TheDesc.Capitalize()} {SeemOrSeems} pretty useless, no point in carrying {ItOrThem} around.");
        else
        {
            // An item held by an actor reports that actor's refusal instead of a fixed-in-place
            // message.
            var holdingActor = Container as Actor;
            if (holdingActor != null)
            {
                Say($"{holdingActor.TheDesc.Capitalize()} does not wish to part with {TheDesc}.");
            }
            else
            {
                Say($"{TheDesc.Capitalize()} {SeemOrSeems} to be fixed in place and {defaultFixed}");
            }
        }
    }

    private string GetItemSpecificFlagName(string qualifier)
    {
        // Scopes item flags with the same "(id:…)" prefix that Once uses. GameState combines that
        // prefix with the qualifier to form the flag name.
        return GameState.GenerateInternalName(
            $"(id:{InternalId})",
            qualifier);
    }

    protected bool HasItemFlag(string qualifier)
    {
        return GameState.HasGameFlag(GetItemSpecificFlagName(qualifier));
    }

    protected void SetItemFlag(string qualifier)
    {
        GameState.SetGameFlag(GetItemSpecificFlagName(qualifier));
    }

    protected void UnsetItemFlag(string qualifier)
    {
        GameState.UnsetGameFlag(GetItemSpecificFlagName(qualifier));
    }

    /// <summary>
    /// Looked up through GameContext.Instance on every access, so it reflects the current game
    /// state rather than one captured at construction.
    /// </summary>
    protected GameState GameState => GameContext.Instance.GameState;

    #endregion

    #region Reachability

    /// <summary>
    /// Detects if the player can reach this item. It checks its container
    /// and further checked any reachability zone up the container tree.
    /// </summary>
    /// <param name="explainWhy">True if the user can't reach the item we explain why.</param>
    /// <returns></returns>
    public virtual bool CanReach(bool explainWhy = false)
    {
        // current is the item whose placement the next container is asked about. It starts as this
        // item and becomes each container in turn as the walk moves up.
        Item current = this;

        // Walks from the direct holder up to the top. Example: for a coin in a box on a table, the
        // calls are box.CanReachContent(coin), then table.CanReachContent(box), and so on up the
        // chain.
        for (Container container = Container; container != null; container = container.Container)
        {
            if (!container.CanReachContent(current))
            {
                // The explanation names this item, not the intermediate container that blocked the
                // walk.
                if (explainWhy)
                    container.ExplainWhyCannotRemove(this);

                return false;
            }

            var reachZone = container as ReachabilityZone;
            // A zone closed to the outside blocks reach unless it is the very zone the player is
            // in, as found by GetReachabilityZone. Zones reachable from outside never block here.
            if (reachZone != null &&
                !reachZone.CanBeReachedFromOutside &&
                reachZone != GameState.Player.GetReachabilityZone())
            {
                if (explainWhy)
                    reachZone.ExplainWhyCannotReach(this);

                return false;
            }

            current = container;
        }

        // Reached when the top of the chain was passed without any block, or when the item had no
        // container at all.
        return true;
    }

    /// <summary>
    /// Informs the user she cannot reach this item.
    /// </summary>
    public void SayCannotReach()
    {
        Say($"You cannot reach {TheDesc}.");
    }

    /// <summary>
    /// Looks up the tree until a reachability zone is found. There should always be
    /// one found as the player should be constrained either by a reachability zone
    /// or gravity or both.
    /// </summary>
    /// <returns></returns>
    public ReachabilityZone GetReachabilityZone()
    {
        // Starts at the holder, so an item that is itself a zone is never returned for itself. The
        // first zone that is either closed to the outside or has no container wins, so open zones
        // nested inside others are passed over.
        for (var iterator = Container; iterator != null; iterator = iterator.Container)
        {
            if (iterator is ReachabilityZone reachabilityZone)
            {
                // A zone that cannot be reached from outside is the one we are in.
                if (!reachabilityZone.CanBeReachedFromOutside)
                    return reachabilityZone;

                // If we're directed in the room then this is it.
                if (reachabilityZone.Container == null)
                    return reachabilityZone;
            }
        }

        // Thrown when the chain contains no qualifying zone. CanReach calls this for the player
        // whenever it meets a zone closed to the outside, so that call throws too if the player
        // has no such zone.
        throw new InvalidOperationException("No top level reachability zone defined!");
    }
    #endregion

    #region Event Handlers

    protected internal virtual void ItemPickedUp(bool announce = true)
    {
        // Passing false for announce moves the item silently while still awarding score and
        // achievement.
        if (announce)
            Say($"You take {TheDesc}.");

        if (ScoreForPickingUp > 0)
        {
            // Keyed through Once as PickupScore, so dropping the item and taking it again does not
            // add the score a second time.
            Once("PickupScore", () =>
            {
                GameState.AddScore(ScoreForPickingUp);
            });
        }

        if (!string.IsNullOrWhiteSpace(AchievementForPickingUp))
        {
            // Keyed separately as PickupAchievement, so the achievement and the score are each
            // granted once, independently of each other.
            Once("PickupAchievement", () =>
            {
                GameState.Achieve(AchievementForPickingUp, null);
            });
        }
    }

    protected virtual void ItemDropped()
    {
        Say($"You drop {TheDesc}.");
    }

    protected virtual void ItemPutOnto(Container container)
    {
        Say($"You put {TheDesc} onto {container.TheDesc}.");
    }

    protected virtual void ItemPutInto(Container container)
    {
        Say($"You put {TheDesc} into {container.TheDesc}.");
    }

    protected virtual void ItemPutBehind(Container container)
    {
        Say($"You put {TheDesc} behind {container.TheDesc}.");
    }

    protected virtual void ItemPutUnder(Container container)
    {
        Say($"You put {TheDesc} under {container.TheDesc}.");
    }

    /// <summary>
    /// Called after LookedAt was invoked.
    /// 
    /// Default implementation just sets the item state to indicate it has been
    /// examined, it doesn't have to be overriden, but can be extended if
    /// needed.
    /// </summary>
    protected virtual void AfterLookedAt()
    {
        // Examined is OR-ed in and never cleared here. Later code can test
        // HasState(ItemState.Examined) to know the item has been looked at.
        SetState(ItemState.Examined);
    }

    #endregion

    #region Command handling

    public virtual bool HandleCommand(CommandContext ctx)
    {
        // First see if we have many flexible handlers registered
        // for this pattern.
        string handlerCode = ctx.GetHandlerCode();
        // The handler code comes from the parsed command, and a null code skips both dictionaries.
        // A registered simple handler that returns false does not end the command: control falls
        // through to the built-in tests below, skipping the cast checks in the else branch.
        if (handlerCode != null && simpleVerbHandlers.ContainsKey(handlerCode))
        {
            if (simpleVerbHandlers[handlerCode]())
            {
                return true;
            }
        }
        else if (
            handlerCode != null &&
            complexVerbHandlers.ContainsKey(handlerCode)
            )
        {
            // Complex handlers receive the indirect object. As with simple handlers, returning
            // false lets the built-in dispatch run.
            if (
                complexVerbHandlers[handlerCode](ctx.IndirectObject)
                )
            {
                return true;
            }
        }
        else
        {
            // Cast and cast on are tested only when no registered handler exists for the command's
            // code.
            if (ctx.IsVerb(Verbs.Cast))
                return OnCast();

            if (ctx.Verb == Verbs.Cast && ctx.IndirectPreposition == Prepositions.On)
                return OnCastOn(ctx.IndirectObject);
        }

        // Examine, look at and read are answered before the reachability check, so the player can
        // inspect items that are out of reach.
        if (ctx.IsVerb(Verbs.Examine))
            return OnExamine();

        if (ctx.Verb == Verbs.Look && ctx.Preposition == Prepositions.At)
            return OnLookAt();

        if (ctx.Verb == Verbs.Read && ctx.IndirectPreposition == null)
            return OnRead();


        // CanReach(true) has already printed the reason, so returning true marks the command as
        // handled.
        if (!CanReach(true))
            return true;

        #region Reachable items only

        // From here on, the first matching verb and preposition pattern wins. A more specific
        // pattern for a verb must therefore stay above any looser test that would also match it.
        if (ctx.Verb == Verbs.Break && ctx.IndirectPreposition == null)
            return OnBreak();

        if (ctx.Verb == Verbs.Break && ctx.IndirectPreposition == Prepositions.With)
            return OnBreakWith(ctx.IndirectObject);

        if (ctx.IsVerb(Verbs.Brew))
            return OnBrew();

        if (ctx.Verb == Verbs.Clean && ctx.IndirectPreposition == null)
            return OnClean();

        if (ctx.Verb == Verbs.Clean && ctx.IndirectPreposition == Prepositions.With)
            return OnCleanWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Close && ctx.Preposition == null)
            return OnClose();

        // Plain cut requires both the indirect preposition and the postposition to be absent. The
        // three "cut off" forms are separated by their indirect preposition.
        if (ctx.Verb == Verbs.Cut && ctx.IndirectPreposition == null && ctx.Postposition == null)
            return OnCut();

        if (ctx.Verb == Verbs.Cut && ctx.Postposition == Postpositions.Off && ctx.IndirectPreposition == null)
            return OnCutOff();

        if (ctx.Verb == Verbs.Cut && ctx.Postposition == Postpositions.Off && ctx.IndirectPreposition == Prepositions.With)
            return OnCutOffWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Cut && ctx.Postposition == Postpositions.Off && ctx.IndirectPreposition == Prepositions.From)
            return OnCutOffFrom(ctx.IndirectObject);

        // A "cut … with" command reaches this test only when the postposition is not Off, because
        // Off together with With has already returned above.
        if (ctx.Verb == Verbs.Cut && ctx.IndirectPreposition == Prepositions.With)
            return OnCutWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Cut && ctx.IndirectPreposition == Prepositions.From)
            return OnCutFrom(ctx.IndirectObject);

        // A climb with no postposition is the bare form. Down, up, out and in each map to their
        // own handler.
        if (ctx.Verb == Verbs.Climb && ctx.Postposition == null)
            return OnClimb();

        if (ctx.Verb == Verbs.Climb && ctx.Postposition == Postpositions.Down)
            return OnClimbDown();

        if (ctx.Verb == Verbs.Climb && ctx.Postposition == Postpositions.Up)
            return OnClimbUp();

        if (ctx.Verb == Verbs.Climb && ctx.Postposition == Postpositions.Out)
            return OnClimbOut();

        if (ctx.Verb == Verbs.Climb && ctx.Postposition == Postpositions.In)
            return OnClimbIn();

        if (ctx.Verb == Verbs.Dig && ctx.Preposition == Prepositions.With)
            return OnDigWith();

        if (ctx.Verb == Verbs.Drink && ctx.Preposition == null)
            return OnDrink();

        if (ctx.Verb == Verbs.Drop && ctx.Preposition == null)
            return OnDrop();

        if (ctx.Verb == Verbs.Eat && ctx.Preposition == null)
            return OnEat();

        // Enter with no preposition and a blank Argument enters the item itself. With on or into,
        // the free-text Argument names what is entered and is passed through unchanged.
        if (ctx.Verb == Verbs.Enter &&
            ctx.Preposition == null &&
            string.IsNullOrWhiteSpace(ctx.Argument))
        {
            return OnEnter();
        }

        if (ctx.Verb == Verbs.Enter &&
            ctx.Preposition == Prepositions.On &&
            !string.IsNullOrWhiteSpace(ctx.Argument))
        {
            return OnEnterOn(ctx.Argument);
        }

        if (ctx.Verb == Verbs.Enter &&
            ctx.Preposition == Prepositions.Into &&
            !string.IsNullOrWhiteSpace(ctx.Argument))
        {
            return OnEnterInto(ctx.Argument);
        }

        if (ctx.Verb == Verbs.Fill && ctx.IndirectPreposition == null)
            return OnFill();

        if (ctx.Verb == Verbs.Fill && ctx.IndirectPreposition == Prepositions.With)
            return OnFillWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Fill && ctx.IndirectPreposition == Prepositions.From)
            return OnFillFrom(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Fix && ctx.IndirectPreposition == null)
            return OnFix();

        if (ctx.Verb == Verbs.Fix && ctx.IndirectPreposition == Prepositions.With)
            return OnFixWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Flip && ctx.Preposition == null)
            return OnFlip();

        // Force requires both prepositions to be absent for the bare form. A force with only a
        // direct preposition matches no branch here.
        if (ctx.Verb == Verbs.Force && ctx.IndirectPreposition == null && ctx.Preposition == null)
            return OnForce();

        if (ctx.Verb == Verbs.Force && ctx.IndirectPreposition == Prepositions.With)
            return OnForceWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Give && ctx.IndirectPreposition == Prepositions.To)
            return OnGiveTo(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Grind && ctx.IndirectPreposition == null)
            return OnGrind();

        if (ctx.Verb == Verbs.Grind && ctx.IndirectPreposition == Prepositions.In)
            return OnGrindIn(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Grind && ctx.IndirectPreposition == Prepositions.With)
            return OnGrindWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Grind && ctx.IndirectPreposition == Prepositions.On)
            return OnGrindOn(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Hide && ctx.IndirectPreposition == null)
            return OnHide();

        if (ctx.Verb == Verbs.Hide && ctx.IndirectPreposition == Prepositions.Behind)
            return OnHideBehind(ctx.IndirectObject);

        // Under and below map to the same handler, and the look, put and search groups treat them
        // the same way.
        if (ctx.Verb == Verbs.Hide && (ctx.IndirectPreposition == Prepositions.Under || ctx.IndirectPreposition == Prepositions.Below))
            return OnHideUnder(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Hit && ctx.IndirectPreposition == null)
            return OnAttack();

        if (ctx.Verb == Verbs.Hit && ctx.IndirectPreposition == Prepositions.With)
            return OnAttackWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Kick && ctx.IndirectPreposition == null)
            return OnKick();

        // In and into mean the same for lie, as do on and onto.
        if (ctx.Verb == Verbs.Lie && (ctx.Preposition == Prepositions.In || ctx.Preposition == Prepositions.Into))
            return OnLieInto();

        if (ctx.Verb == Verbs.Lie && (ctx.Preposition == Prepositions.On || ctx.Preposition == Prepositions.Onto))
            return OnLieOnto();

        if (ctx.Verb == Verbs.Lock && ctx.IndirectPreposition == null)
            return OnLock();

        if (ctx.Verb == Verbs.Lock && ctx.IndirectPreposition == Prepositions.With)
            return OnLockWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Look && ctx.Preposition == Prepositions.Over)
            return OnLookOver();

        if (ctx.Verb == Verbs.Look && (ctx.Preposition == Prepositions.Under || ctx.Preposition == Prepositions.Below))
            return OnLookUnder();

        if (ctx.Verb == Verbs.Look && ctx.Preposition == Prepositions.Behind)
            return OnLookBehind();

        if (ctx.Verb == Verbs.Look && ctx.Preposition == Prepositions.In)
            return OnLookIn();

        if (ctx.Verb == Verbs.Look && ctx.Preposition == Prepositions.On)
            return OnLookOn();

        if (ctx.Verb == Verbs.Look && ctx.Preposition == Prepositions.Out)
            return OnLookOut();

        if (ctx.Verb == Verbs.Lubricate && ctx.IndirectPreposition == null)
            return OnLubricate();

        if (ctx.Verb == Verbs.Lubricate && ctx.IndirectPreposition == Prepositions.With)
            return OnLubricateWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Mix && ctx.IndirectPreposition == Prepositions.In)
            return OnMixIn(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Open && ctx.Preposition == null)
            return OnOpen();

        if (ctx.Verb == Verbs.Pet && ctx.IndirectPreposition == null)
            return OnPet();

        if (ctx.Verb == Verbs.Pet && ctx.IndirectPreposition == Prepositions.With)
            return OnPetWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Pick && ctx.Preposition == null)
            return OnPickUp();

        if (ctx.Verb == Verbs.Pour && ctx.IndirectPreposition == Prepositions.Into)
            return OnPourInto(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Pour && ctx.IndirectPreposition == Prepositions.In)
            return OnPourIn(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Pour && ctx.IndirectPreposition == Prepositions.Onto)
            return OnPourOnto(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Pour && ctx.IndirectPreposition == Prepositions.On)
            return OnPourOn(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Pull && ctx.Preposition == null)
            return OnPull();

        if (ctx.Verb == Verbs.Push && ctx.Preposition == null)
            return OnPush();

        // Some versions of this verb come without an indirect preposition.
        if (ctx.Verb == Verbs.Put && ctx.IndirectPreposition == null)
            return OnDrop();

        // On/onto, in/into and under/below each map to a single put handler, and behind has its
        // own.
        if (ctx.Verb == Verbs.Put && (ctx.IndirectPreposition == Prepositions.On || ctx.IndirectPreposition == Prepositions.Onto))
            return OnPutOnto(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Put && (ctx.IndirectPreposition == Prepositions.In || ctx.IndirectPreposition == Prepositions.Into))
            return OnPutInto(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Put && (ctx.IndirectPreposition == Prepositions.Under || ctx.IndirectPreposition == Prepositions.Below))
            return OnPutUnder(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Put && ctx.IndirectPreposition == Prepositions.Behind)
            return OnPutBehind(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Replace && ctx.IndirectPreposition == null)
            return OnReplace();

        if (ctx.Verb == Verbs.Search && ctx.Preposition == null)
            return OnSearch();
        
        if (ctx.Verb == Verbs.Search && ctx.Preposition == Prepositions.Behind)
            return OnSearchBehind();

        if (ctx.Verb == Verbs.Search && (ctx.Preposition == Prepositions.Under || ctx.Preposition == Prepositions.Below))
            return OnSearchUnder();

        if (ctx.Verb == Verbs.Search && ctx.Preposition == Prepositions.In)
            return OnSearchIn();

        if (ctx.Verb == Verbs.Search && ctx.Preposition == Prepositions.On)
            return OnSearchOn();

        if (ctx.Verb == Verbs.Shake && ctx.IndirectPreposition == null)
            return OnShake();

        // Sit uses IsVerb with a preposition, while most other branches compare Verb and
        // Preposition directly.
        if (ctx.IsVerb(Verbs.Sit, Prepositions.In) ||
            ctx.IsVerb(Verbs.Sit, Prepositions.Into))
        {
            return OnSitInto();
        }

        if (ctx.IsVerb(Verbs.Sit, Prepositions.On) ||
            ctx.IsVerb(Verbs.Sit, Prepositions.Onto))
        {
            return OnSitOnto();
        }

        if (ctx.Verb == Verbs.Steal && ctx.Preposition == null)
            return OnSteal();

        if (ctx.Verb == Verbs.Talk && ctx.Preposition == Prepositions.To)
            return OnTalkTo();

        if (ctx.Verb == Verbs.Talk && ctx.Preposition == Prepositions.With)
            return OnTalkWith();

        if (ctx.Verb == Verbs.Take)
        {
            // NOTE: Must be before the case where no preposition.
            if (ctx.Preposition == Prepositions.Off || ctx.IndirectPreposition == Prepositions.Off)
            {
                return OnTakeOff();
            }
        }

        // Plain take needs both prepositions empty. Any other take form that is not "take off"
        // matches nothing here and the method ends with false.
        if (ctx.Verb == Verbs.Take && ctx.Preposition == null && ctx.IndirectPreposition == null)
            return OnTake();

        if (ctx.Verb == Verbs.Tie && ctx.IndirectPreposition == null)
            return OnTie();

        if (ctx.Verb == Verbs.Tie && (ctx.IndirectPreposition == Prepositions.To || ctx.IndirectPreposition == Prepositions.Onto))
            return OnTieTo(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Touch && ctx.IndirectPreposition == null)
            return OnTouch();

        if (ctx.Verb == Verbs.Touch && ctx.IndirectPreposition == Prepositions.With)
            return OnTouchWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Turn && ctx.Preposition == null && ctx.IndirectPreposition == null)
            return OnTurn();

        // Turn on and turn off accept the preposition in either the direct or the indirect slot.
        if (ctx.Verb == Verbs.Turn && (ctx.Preposition == Prepositions.On || ctx.IndirectPreposition == Prepositions.On))
            return OnTurnOn();

        if (ctx.Verb == Verbs.Turn && (ctx.Preposition == Prepositions.Off || ctx.IndirectPreposition == Prepositions.Off))
            return OnTurnOff();

        // The rule's AnyNumber token only takes a word that int.TryParse reads, so int.Parse
        // succeeds here.
        if (ctx.Verb == Verbs.Turn && ctx.IndirectPreposition == Prepositions.To)
            return OnTurnTo(ctx.VerbParameter, int.Parse(ctx.Argument));

        if (ctx.Verb == Verbs.Unlock && ctx.IndirectPreposition == null)
            return OnUnlock();

        if (ctx.Verb == Verbs.Unlock && ctx.IndirectPreposition == Prepositions.With)
            return OnUnlockWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Untie && ctx.IndirectPreposition == null)
            return OnUntie();

        if (ctx.Verb == Verbs.Untie && ctx.IndirectPreposition == Prepositions.From)
            return OnUntieFrom(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Use && ctx.IndirectPreposition == null)
            return OnUse();

        if (ctx.Verb == Verbs.Use && ctx.IndirectPreposition == Prepositions.With)
            return OnUseWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Use && ctx.IndirectPreposition == Prepositions.On)
            return OnUseOn(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Wake && ctx.IndirectPreposition == null)
            return OnWake();

        if (ctx.Verb == Verbs.Wake && ctx.IndirectPreposition == Prepositions.With)
            return OnWakeWith(ctx.IndirectObject);

        if (ctx.Verb == Verbs.Wear && ctx.Preposition == null)
            return OnWear();

        if (ctx.Verb == Verbs.Whisper && ctx.Preposition == Prepositions.To)
            return OnWhisperTo();

        if (ctx.Verb == Verbs.Whisper && ctx.Preposition == Prepositions.With)
            return OnWhisperWith();

        if (ctx.Verb == Verbs.Yell && ctx.Preposition == Prepositions.To)
            return OnYellTo();

        if (ctx.Verb == Verbs.Yell && ctx.Preposition == Prepositions.With)
            return OnYellWith();

        #endregion

        // False means no pattern matched this item, so the command has not been handled by it.
        return false;
    }

    public void RegisterVerbHandler(int verb, Func<bool> handler)
    {
        // Verb-only key: verb 12, for example, gives "12". Registering again under the same key
        // replaces the earlier handler.
        var key = $"{verb}";
        simpleVerbHandlers[key] = handler;
    }

    public void RegisterVerbHandler(int verb, int preposition, Func<bool> handler)
    {
        // Verb and preposition joined by one dash, for example "12-3".
        var key = $"{verb}-{preposition}";
        simpleVerbHandlers[key] = handler;
    }

    public void RegisterVerbHandler(int verb, int indirectPreposition, string itemId, Func<Item, bool> handler)
    {
        // Key format is verb, a double dash, the indirect preposition, a dash and the item id, for
        // example "12--3-Key". HandleCommand finds the handler only when ctx.GetHandlerCode
        // returns exactly this text.
        var key = $"{verb}--{indirectPreposition}-{itemId}";
        complexVerbHandlers[key] = handler;
    }

    /// <summary>
    /// Helper that spares us from casting in the handler method all the time.
    /// </summary>
    public void RegisterUseWithAndOnHandler<T>(Action<T> handler) where T : Item
    {
        // Registers one handler twice, for "use … on" and "use … with", with the type name of T as
        // the item id part of each key.
        RegisterVerbHandler(
            Verbs.Use,
            Prepositions.On,
            typeof(T).Name,
            (item) =>
            {
                // The as T cast yields null when the indirect object is not a T. The wrapper
                // returns true whatever the handler does, so no built-in use handling runs
                // afterwards.
                handler(item as T);
                return true;
            });

        RegisterVerbHandler(
            Verbs.Use,
            Prepositions.With,
            typeof(T).Name,
            (item) =>
            {
                handler(item as T);
                return true;
            });
    }

    #endregion

    #region Default verb handlers
    #pragma warning disable 162
    protected virtual bool OnAttack()
    {
        // Default handlers start here. Each prints a stock reply and returns true so the command
        // counts as handled, and subclasses override only the verbs they support.
        Say("Vandalism is not tolerated in this game.");
        return true;
    }

    protected virtual bool OnAttackWith(Item indirectObject)
    {
        Say("Vandalism is not tolerated in this game.");
        return true;
    }

    protected virtual bool OnBreak()
    {
        Say("Vandalism is not tolerated in this game.");
        return true;
    }

    protected virtual bool OnBreakWith(Item objectToUse)
    {
        Say("Vandalism is not tolerated in this game.");
        return true;
    }

    protected virtual bool OnBrew()
    {
        Say("You think you are some kind of alchemist or something?");
        return true;
    }

    protected virtual bool OnCast()
    {
        SayCannotCast();
        return true;
    }

    protected virtual bool OnCastOn(Item indirectObject)
    {
        SayCannotCast();
        return true;
    }

    protected virtual bool OnClimb()
    {
        Say($"You cannot climb {TheDesc}.");
        return true;
    }

    protected virtual bool OnClimbDown()
    {
        Say($"You cannot climb down {TheDesc}.");
        return true;
    }

    protected virtual bool OnClimbUp()
    {
        Say($"You cannot climb up {TheDesc}.");
        return true;
    }

    protected virtual bool OnClimbOut()
    {
        Say($"You cannot climb out {TheDesc}.");
        return true;
    }

    protected virtual bool OnClimbIn()
    {
        Say($"You cannot climb in {TheDesc}.");
        return true;
    }

    protected virtual void SayCannotCast()
    {
        // The refusal depends on the runtime type: spells, actors and all other items each get
        // different text.
        if (this is Spell)
            Say(@"You wave your hands and say mumble-jumble words, but nothing happens.");
        else if (this is Actor)
            Say($"{TheDesc.Capitalize()} {IsOrAre} most certainly nothing you can cast, nor would {TheDesc} be happy about it.");
        else
            Say($"{TheDesc.Capitalize()} {IsOrAre} most certainly nothing you can cast.");
    }

    protected virtual bool OnClean()
    {
        Say($"{TheDesc.Capitalize()} {DoOrDoes} not require cleaning.");
        return true;
    }

    protected virtual bool OnCleanWith(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} cannot be cleaned with {indirectObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnClose()
    {
        GameContext.Instance.Engine.Say($"{TheDesc.Capitalize()} cannot be closed.");
        return true;
    }

    protected virtual bool OnCut()
    {
        Say($"You cannot cut {TheDesc}.");
        return true;
    }

    protected virtual bool OnCutOff()
    {
        Say($"You cannot cut off {TheDesc}.");
        return true;
    }

    protected virtual bool OnCutWith(Item withObject)
    {
        Say($"You cannot cut {TheDesc} with {withObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnCutOffWith(Item withObject)
    {
        Say($"You cannot cut off {TheDesc} with {withObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnCutFrom(Item fromObject)
    {
        Say($"You cannot cut {TheDesc} from {fromObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnCutOffFrom(Item fromObject)
    {
        Say($"You cannot cut off {TheDesc} from {fromObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnDigWith()
    {
        Say($"You cannot dig with {TheDesc}.");
        return true;
    }

    protected virtual bool OnDrink()
    {
        Say($"You cannot drink {TheDesc}.");
        return true;
    }

    protected virtual bool OnDrop()
    {

        // The item must be held directly by the player. An item inside a container the player
        // carries counts as not held here.
        var player = GameContext.Instance.GameState.Player;
        if (Container != player)
        {
            // Actors, fixed items and items the player does not hold each get a separate message.
            // No move happens in any of these cases.
            if (this is Actor)
            {
                Say($"{TheDesc.Capitalize()} {DoOrDoes} not take kindly to dropping. I would advice against it.");
            }
            else if (HasFlag(ItemFlags.Fixed))
            {
                Say($"I would think {TheDesc} cannot be dropped.");
            }
            else
            {
                Say($"You do not have {TheDesc}.");
            }
        }
        else
        {
            if (HasFlag(ItemFlags.Fixed))
            {
                Say($"{TheDesc.Capitalize()} cannot be dropped.");
            }
            else
            {
                // The item is moved into the player's Location before ItemDropped prints the
                // confirmation.
                player.Location.AddContent(this, null, true);
                ItemDropped();
            }
        }
        return true;
    }

    protected virtual bool OnEat()
    {
        Say($"You cannot eat {TheDesc}.");
        return true;
    }

    protected virtual bool OnEnter()
    {
        if (EntryDirection != RoomDirections.None)
        {
            // The move is delegated to the player as if the player had walked in EntryDirection.
            GameState.Player.MakePlayerMove(EntryDirection);
        }
        else
        {
            Say($"I don't know how to enter {TheDesc}.");
        }
        return true;
    }

    protected virtual bool OnEnterInto(string whatIsEntered)
    {
        Say($"I have no idea how to enter {whatIsEntered} into {TheDesc}.");
        return true;
    }

    protected virtual bool OnEnterOn(string whatIsEntered)
    {
        Say($"I have no idea how to enter {whatIsEntered} on {TheDesc}.");
        return true;
    }

    protected virtual bool OnExamine()
    {
        // Examine and look at share one path, so overriding OnLookAt changes both.
        return OnLookAt();
    }

    protected virtual bool OnFill()
    {
        Say($"{TheDesc.Capitalize()} cannot be filled.");
        return true;
    }


    protected virtual bool OnFillWith(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} cannot be filled.");
        return true;
    }

    protected virtual bool OnFillFrom(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} cannot be filled.");
        return true;
    }

    protected virtual bool OnFix()
    {
        Say($"{TheDesc.Capitalize()} {DoOrDoes} not require fixing.");
        return true;
    }

    protected virtual bool OnFixWith(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} {DoOrDoes} not require fixing.");
        return true;
    }

    protected virtual bool OnFlip()
    {
        Say($"{TheDesc.Capitalize()} cannot be flipped.");
        return true;
    }

    protected virtual bool OnForce()
    {
        Say($"{TheDesc.Capitalize()} {DoOrDoes} not require forcing.");
        return true;
    }

    protected virtual bool OnForceWith(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} {DoOrDoes} not require forcing.");
        return true;
    }

    protected virtual bool OnGiveTo(Item indirectObject)
    {
        // Checks run in a fixed order, and the first failure picks the message. The order is:
        // giving an actor, a recipient that is not an actor, a fixed item, an item that is neither
        // carried nor in the player's location, giving to oneself, then the recipient being dead
        // or sleeping.
        if (this is Actor)
        {
            Say($"You cannot give away {TheDesc}.");
        }
        else if (!(indirectObject is Actor))
        {
            Say($"It is impossible to give {TheDesc} to {indirectObject.TheDesc}. Try giving it to a person.");
        }
        else if (HasFlag(ItemFlags.Fixed))
        {
            SayFixedItem("you can't give it to anyone.");
        }
        else if (Container != GameState.Player && Container != GameState.Player.Location)
        {
            // Items lying loose in the player's location may be given away without being picked up
            // first.
            Say($"You don't have {TheDesc}.");
        }
        else if (indirectObject == GameState.Player)
        {
            Say("Thinking about gifting yourself? How thoughtful!");
        }
        else
        {
            var actor = indirectObject as Actor;
            if (actor.IsDead)
            {
                Say($"It would seem {actor.TheDesc} is dead. No need to give away {TheDesc}.");
            }
            else if (actor.IsSleeping)
            {
                Say($"You cannot give {TheDesc} to {actor.TheDesc}. It would seem {actor.TheDesc} is sleeping.");
            }
            else if (actor.CanAccept(this))
            {
                // The recipient decides through CanAccept and then handles the item in Accept or
                // Refuse.
                actor.Accept(this);
            }
            else
            {
                actor.Refuse(this);
            }
        }
        return true;
    }

    protected virtual bool OnGrind()
    {
        Say($"{TheDesc.Capitalize()} cannot be ground.");
        return true;
    }

    protected virtual bool OnGrindIn(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} cannot be ground in {indirectObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnGrindOn(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} cannot be ground on {indirectObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnGrindWith(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} cannot be ground with {indirectObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnHide()
    {
        Say($"You cannot hide {TheDesc}.");
        return true;
    }

    protected virtual bool OnHideBehind(Item indirectObject)
    {
        Say($"You cannot hide {TheDesc} behind {indirectObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnHideUnder(Item indirectObject)
    {
        Say($"You cannot hide {TheDesc} under {indirectObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnKick()
    {
        Say($"Vandalism is not tolerated in this game.");
        return true;
    }

    protected virtual bool OnLieInto()
    {
        Say($"You cannot lie into {TheDesc}.");
        return true;
    }

    protected virtual bool OnLieOnto()
    {
        Say($"You cannot lie onto {TheDesc}.");
        return true;
    }

    protected virtual bool OnLock()
    {
        // Asks for a tool only when the item could be locked right now: closable, lockable, closed
        // and not already locked.
        if (HasFlag(ItemFlags.Closable) && HasFlag(ItemFlags.Lockable) && HasState(ItemState.Closed) && !HasState(ItemState.Locked))
        {
            Say($"Please specify with what do you intend to lock {TheDesc}.");
        }
        else
        {
            Say($"{TheDesc.Capitalize()} cannot be locked.");
        }
        return true;
    }

    protected virtual bool OnLockWith(Item withObject)
    {
        if (HasFlag(ItemFlags.Closable) && HasFlag(ItemFlags.Lockable) && HasState(ItemState.Closed) && !HasState(ItemState.Locked))
        {
            // When the item could be locked, the reply blames the tool. Otherwise it says locking
            // with that object makes no sense.
            Say($"{withObject.TheDesc.Capitalize()} {DoOrDoes} not lock {TheDesc}.");
        }
        else
        {
            Say($"That makes no sense, you cannot lock {TheDesc} with {withObject.TheDesc}.");
        }
        return true;
    }

    protected virtual bool OnLookAt()
    {
        // Describe receives true because the player asked for the look. AfterLookedAt then marks
        // the item as examined.
        Describe(true);
        AfterLookedAt();
        return true;
    }

    protected virtual bool OnLookBehind()
    {
        GameContext.Instance.Engine.Say($"You cannot look behind {TheDesc}.");
        return true;
    }


    protected virtual bool OnLookOver()
    {
        GameContext.Instance.Engine.Say($"You cannot look over {TheDesc}.");
        return true;
    }

    protected virtual bool OnLookUnder()
    {
        GameContext.Instance.Engine.Say($"There is nothing under {TheDesc}.");
        return true;
    }

    protected virtual bool OnLookIn()
    {
        GameContext.Instance.Engine.Say($"There is nothing in {TheDesc}.");
        return true;
    }

    protected virtual bool OnLookOn()
    {
        GameContext.Instance.Engine.Say($"There is nothing on {TheDesc}.");
        return true;
    }

    protected virtual bool OnLookOut()
    {
        GameContext.Instance.Engine.Say($"You cannot look out {TheDesc}.");
        return true;
    }

    protected virtual bool OnLubricate()
    {
        Say($"{TheDesc.Capitalize()} {IsOrAre} not something you want to lubricate.");
        return true;
    }


    protected virtual bool OnLubricateWith(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} {IsOrAre} not something you want to lubricate.");
        return true;
    }

    protected virtual bool OnMixIn(Item indirectObject)
    {
        Say($"You cannot mix {TheDesc} in {indirectObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnOpen()
    {
        GameContext.Instance.Engine.Say($"{TheDesc.Capitalize()} cannot be opened.");
        return true;
    }

    protected virtual bool OnPet()
    {
        Say($"I don't think {TheDesc} requires any petting.");
        return true;
    }

    protected virtual bool OnPetWith(Item withObject)
    {
        Say($"I don't think {TheDesc} requires any petting.");
        return true;
    }

    protected virtual bool OnTouch()
    {
        Say($"You touch {TheDesc}. Nothing happens.");
        return true;
    }

    protected virtual bool OnTouchWith(Item withObject)
    {
        Say($"You carefully touch {TheDesc} with {withObject.TheDesc}. Nothing happens.");
        return true;
    }

    protected virtual bool OnPickUp()
    {
        // "pick up" is handled exactly like take.
        return OnTake();
    }

    protected virtual bool OnPourIn(Item indirectObject)
    {
        // "pour in" and "pour on" defer to "pour into" and "pour onto", so overriding the latter
        // two covers both forms.
        return OnPourInto(indirectObject);
    }

    protected virtual bool OnPourInto(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} cannot be poured.");
        return true;
    }

    protected virtual bool OnPourOn(Item indirectObject)
    {
        return OnPourOnto(indirectObject);
    }

    protected virtual bool OnPourOnto(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} cannot be poured.");
        return true;
    }

    protected virtual bool OnPull()
    {
        Say($"{TheDesc.Capitalize()} will not budge.");
        return true;
    }

    protected virtual bool OnPush()
    {
        GameContext.Instance.Engine.Say($"{TheDesc.Capitalize()} will not budge.");
        return true;
    }


    /// <summary>
    /// Returns true if the container and its state allows for the item to be
    /// placed within.
    /// </summary>
    protected virtual bool CanMoveObjectIntoContainer(Container container, ItemState containedLocation)
    {
        // Each placement is allowed when the target has either the matching container flag or the
        // matching Allow flag. Any other value, including one that combines several placements,
        // falls through to false.
        switch (containedLocation)
        {
            case ItemState.IsIn:
                return container.HasFlag(ItemFlags.InContainer) || container.HasFlag(ItemFlags.AllowInContainer);
            case ItemState.IsOn:
                return container.HasFlag(ItemFlags.OnContainer) || container.HasFlag(ItemFlags.AllowOnContainer);
            case ItemState.IsBehind:
                return container.HasFlag(ItemFlags.BehindContainer) || container.HasFlag(ItemFlags.AllowBehindContainer);
            case ItemState.IsUnder:
                return container.HasFlag(ItemFlags.UnderContainer) || container.HasFlag(ItemFlags.AllowUnderContainer);
        }

        return false;
    }

    protected virtual void HandleObjectIntoContainer(Container container, ItemState containedLocation)
    {
        void SayIsAlreadyThere()
        {
            string saystr;
            // Both local helpers capture container and containedLocation. Their default cases
            // throw NotSupportedException for anything other than the four placements.
            switch (containedLocation)
            {
                case ItemState.IsIn:
                    saystr = $"{TheDesc.Capitalize()} {IsOrAre} already in {container.TheDesc}.";
                    break;

                case ItemState.IsOn:
                    saystr = $"{TheDesc.Capitalize()} {IsOrAre} already on {container.TheDesc}.";
                    break;

                case ItemState.IsUnder:
                    saystr = $"{TheDesc.Capitalize()} {IsOrAre} already under {container.TheDesc}.";
                    break;

                case ItemState.IsBehind:
                    saystr = $"{TheDesc.Capitalize()} {IsOrAre} already behind {container.TheDesc}.";
                    break;

#pragma warning disable CA2201
                default:
                    throw new NotSupportedException();
#pragma warning restore CA2201
            }

            Say(saystr);
        }

        void InvokeEventHandler()
        {
            // Take off if worn.
            var wearable = this as Wearable;
            // A worn item is taken off first, so the put message is printed after the take-off.
            if (wearable != null && GameState.Player.IsWorn(wearable))
            {
                wearable.TakeOff();
            }

            switch (containedLocation)
            {
                case ItemState.IsIn:
                    ItemPutInto(container);
                    break;

                case ItemState.IsOn:
                    ItemPutOnto(container);
                    break;

                case ItemState.IsBehind:
                    ItemPutBehind(container);
                    break;

                case ItemState.IsUnder:
                    ItemPutUnder(container);
                    break;

#pragma warning disable CA2201
                default:
                    throw new NotSupportedException();
#pragma warning restore CA2201
            }
        }

        // Transition to new state inside the same container, or
        // deal with placing it in a new container.
        if (Container == container)
        {
            // Within the same container only the placement changes. Example: a book lying on a
            // shelf and put "into" the same shelf is re-added as IsIn, unless it already has IsIn,
            // in which case the player is told it is already there.
            if (HasState(containedLocation))
            {
                SayIsAlreadyThere();
            }
            else
            {
                container.RemoveContent(this);
                // Removed and re-added with the new placement. The third AddContent argument is
                // false here but true for a move from another container.
                container.AddContent(this, containedLocation, false);
                InvokeEventHandler();
            }
        }
        else
        {
            // A different container must accept the item. If it does not, the container explains
            // why and no event handler runs.
            if (container.CanAddContent(this))
            {
                container.AddContent(this, containedLocation, true);
                InvokeEventHandler();
            }
            else
            {
                container.ExplainWhyCannotAdd(this);
            }
        }
    }

    protected virtual bool OnPutOnto(Item indirectObject)
    {
        // Checks shared by all four put forms, in order: fixed item, current holder refusing
        // release, then whether the player could take the item at all. Items the player already
        // carries skip the last two checks.
        if (HasFlag(ItemFlags.Fixed))
        {
            SayFixedItem($"you cannot put {ItOrThem} onto {indirectObject.TheDesc}.");
            return true;
        }

        if (Container != null && Container != GameState.Player && !Container.CanRemoveContent(this))
        {
            Container.ExplainWhyCannotRemove(this);
            return true;
        }

        if (Container != null && Container != GameState.Player && !CanActorTakeItem(GameState.Player))
        {
            ExplainWhyCannotTakeItem();
            return true;
        }

        // A target that is not a container, or that lacks the needed flag, gets a plain refusal. A
        // valid target must also be reachable before the item is moved.
        var container = indirectObject as Container;
        if (container != null && CanMoveObjectIntoContainer(container, ItemState.IsOn))
        {
            if (container.CanReach())
                HandleObjectIntoContainer(container, ItemState.IsOn);
            else
                container.SayCannotReach();
        }
        else
        {
            Say($"You cannot put {TheDesc} onto {indirectObject.TheDesc}.");
        }

        return true;
    }

    protected virtual bool OnPutInto(Item indirectObject)
    {
        if (HasFlag(ItemFlags.Fixed))
        {
            SayFixedItem($"you cannot put {ItOrThem} into {indirectObject.TheDesc}.");
            return true;
        }

        if (Container != null && Container != GameState.Player && !Container.CanRemoveContent(this))
        {
            Container.ExplainWhyCannotRemove(this);
            return true;
        }

        if (Container != null && Container != GameState.Player && !CanActorTakeItem(GameState.Player))
        {
            ExplainWhyCannotTakeItem();
            return true;
        }

        var container = indirectObject as Container;
        // Same sequence as OnPutOnto, with the IsIn placement.
        if (container != null && CanMoveObjectIntoContainer(container, ItemState.IsIn))
        {
            if (container.CanReach())
                HandleObjectIntoContainer(container, ItemState.IsIn);
            else
                container.SayCannotReach();
        }
        else
        {
            Say($"You cannot put {TheDesc} into {indirectObject.TheDesc}.");
        }

        return true;
    }

    protected virtual bool OnPutUnder(Item indirectObject)
    {
        if (HasFlag(ItemFlags.Fixed))
        {
            SayFixedItem($"you cannot put {ItOrThem} under {indirectObject.TheDesc}.");
            return true;
        }

        if (Container != null && Container != GameState.Player && !Container.CanRemoveContent(this))
        {
            Container.ExplainWhyCannotRemove(this);
            return true;
        }

        if (Container != null && Container != GameState.Player && !CanActorTakeItem(GameState.Player))
        {
            ExplainWhyCannotTakeItem();
            return true;
        }

        var container = indirectObject as Container;
        // Same sequence as OnPutOnto, with the IsUnder placement.
        if (container != null && CanMoveObjectIntoContainer(container, ItemState.IsUnder))
        {
            if (container.CanReach())
                HandleObjectIntoContainer(container, ItemState.IsUnder);
            else
                container.SayCannotReach();
        }
        else
        {
            Say($"You cannot put {TheDesc} under {indirectObject.TheDesc}.");
        }

        return true;
    }

    protected virtual bool OnPutBehind(Item indirectObject)
    {
        if (HasFlag(ItemFlags.Fixed))
        {
            SayFixedItem($"you cannot put {ItOrThem} behind {indirectObject.TheDesc}.");
            return true;
        }

        if (Container != null && Container != GameState.Player && !Container.CanRemoveContent(this))
        {
            Container.ExplainWhyCannotRemove(this);
            return true;
        }

        if (Container != null && Container != GameState.Player && !CanActorTakeItem(GameState.Player))
        {
            ExplainWhyCannotTakeItem();
            return true;
        }

        var container = indirectObject as Container;
        // Same sequence as OnPutOnto, with the IsBehind placement.
        if (container != null && CanMoveObjectIntoContainer(container, ItemState.IsBehind))
        {
            if (container.CanReach())
                HandleObjectIntoContainer(container, ItemState.IsBehind);
            else
                container.SayCannotReach();
        }
        else
        {
            Say($"You cannot put {TheDesc} behind {indirectObject.TheDesc}.");
        }

        return true;
    }

    protected virtual bool OnRead()
    {
        Say($"{TheDesc.Capitalize()} {IsOrAre} not something you can read.");
        return true;
    }

    protected virtual bool OnReplace()
    {
        Say($"I have no idea how to replace {TheDesc}.");
        return true;
    }

    protected virtual bool OnSearchUnder()
    {
        Say($"Searching under {TheDesc} is not possible.");
        return true;
    }
    
    protected virtual bool OnSearchBehind()
    {
        Say($"Searching behind {TheDesc} is not possible.");
        return true;
    }

    protected virtual bool OnSearchIn()
    {
        Say($"Searching in {TheDesc} is not possible.");
        return true;
    }

    protected virtual bool OnSearchOn()
    {
        Say($"Searching on {TheDesc} is not possible.");
        return true;
    }

    protected virtual bool OnSearch()
    {
        Say($"You find nothing special about {TheDesc}.");
        return true;
    }

    protected virtual bool OnShake()
    {
        Say($"Shaking {TheDesc} does not seem to be a good idea.");
        return true;
    }

    protected virtual bool OnSitInto()
    {
        Say($"There is no need to sit in {TheDesc}.");
        return true;
    }

    protected virtual bool OnSitOnto()
    {
        Say($"There is no need to sit on {TheDesc}.");
        return true;
    }

    protected virtual bool OnSteal()
    {
        Say("In this game we don't tolerate criminal behavior.");
        return true;
    }

    internal bool ActorTakesItem(Actor actor)
    {
        // Only the player can take items through this path. Any other actor throws
        // NotSupportedException.
        if (actor is PlayerActor)
        {
            return OnTake();
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    protected internal virtual bool CanActorTakeItem(Actor actor)
    {
        // ExplainWhyCannotTakeItem mirrors the order of these checks, so its message names the
        // first reason that fails here.
        if (this is Actor)
        {
            return false; // Actors cannot normally be picked up.
        }

        if (HasFlag(ItemFlags.Fixed))
        {
            return false; // Fixed items cannot be picked up. (Can I say that twice?)
        }

        if (Container == GameState.Player)
        {
            return false; // We already have this item.
        }

        // We know it's not a child of the player character, because that's already checked above.
        if (Container != null && Container != GameState.Player)
        {
            // CanReach is called without explanation, so this check prints nothing.
            if (!CanReach())
            {
                return false;
            }

            // Can we remove this item from its parent container?
            if (!Container.CanRemoveContent(this))
            {
                return false;
            }
        }

        return true;
    }

    protected internal virtual void ExplainWhyCannotTakeItem()
    {
        if (this is Actor)
        {
            Say($"{TheDesc.Capitalize()} {DoOrDoes} not want to get picked up by you or anyone else for that matter.");
        }
        else if (HasFlag(ItemFlags.Fixed))
        {
            SayFixedItem();
        }
        else if (Container == GameState.Player)
        {
            Say($"You already have {TheDesc}.");
        }
        else if (Container != null && Container != GameState.Player &&
            (!CanReach() || !Container.CanRemoveContent(this)))
        {
            Container.ExplainWhyCannotRemove(this);
        }
        else
        {
            Say($"You may not take {TheDesc}.");
        }
    }

    protected virtual bool OnTake()
    {
        // On success the item moves into the player's inventory, and ItemPickedUp announces it and
        // grants any one-time score or achievement.
        if (!CanActorTakeItem(GameState.Player))
        {
            ExplainWhyCannotTakeItem();
            return true;
        }

        GameState.Player.AddContent(this, null, true);
        ItemPickedUp(true);

        return true;
    }

    protected virtual bool OnTakeOff()
    {
        Say($"You cannot take off {TheDesc}.");
        return true;
    }

    protected virtual bool OnTalkTo()
    {
        // Talk to, whisper to and yell to all defer to their "with" forms, so a single override
        // answers both prepositions.
        return OnTalkWith();
    }

    protected virtual bool OnTalkWith()
    {
        GameContext.Instance.Engine.Say($"{TheDesc.Capitalize()} {DoOrDoes} not look too talkative.");
        return true;
    }

    protected virtual bool OnTie()
    {
        Say($"{TheDesc.Capitalize()} {DoOrDoes} not require tieing.");
        return true;
    }

    protected virtual bool OnTieTo(Item toObject)
    {
        Say($"{TheDesc.Capitalize()} {DoOrDoes} not require tieing.");
        return true;
    }

    protected virtual bool OnTurn()
    {
        Say($"{TheDesc.Capitalize()} cannot be turned.");
        return true;
    }

    protected virtual bool OnTurnOff()
    {
        Say($"{TheDesc.Capitalize()} cannot be turned off.");
        return true;
    }

    protected virtual bool OnTurnOn()
    {
        Say($"{TheDesc.Capitalize()} cannot be turned on.");
        return true;
    }

    protected virtual bool OnTurnTo(int direction, int setting)
    {
        // direction receives ctx.VerbParameter and setting receives the parsed Argument. The base
        // refuses whatever the values are.
        Say($"{TheDesc.Capitalize()} cannot be turned anywhere.");
        return true;
    }

    protected virtual bool OnUnlock()
    {
        // Asks for a tool only when the item is closable, lockable, closed and currently locked.
        if (HasFlag(ItemFlags.Closable) && HasFlag(ItemFlags.Lockable) && HasState(ItemState.Closed) && HasState(ItemState.Locked))
        {
            Say($"Please specify with what do you intend to unlock {TheDesc}.");
        }
        else
        {
            Say($"It is not possible to unlock {TheDesc}.");
        }
        return true;
    }

    protected virtual bool OnUnlockWith(Item withObject)
    {
        // When the item could be unlocked, the reply blames the tool. Otherwise it says unlocking
        // with that object makes no sense.
        if (HasFlag(ItemFlags.Closable) && HasFlag(ItemFlags.Lockable) && HasState(ItemState.Closed) && HasState(ItemState.Locked))
        {
            Say($"{withObject.TheDesc.Capitalize()} {DoOrDoes} not unlock {TheDesc}.");
        }
        else
        {
            Say($"That makes no sense, you cannot unlock {TheDesc} with {withObject.TheDesc}.");
        }
        return true;
    }

    protected virtual bool OnUntie()
    {
        Say($"{TheDesc.Capitalize()} cannot be untied.");
        return true;
    }

    protected virtual bool OnUntieFrom(Item fromObject)
    {
        Say($"{TheDesc.Capitalize()} cannot be untied from {fromObject.TheDesc}.");
        return true;
    }

    protected virtual bool OnUse()
    {
        Say("You will have to be more specific.");
        return true;
    }

    protected virtual bool OnUseOn(Item indirectObject)
    {
        // "use … on" defers to "use … with", so overriding OnUseWith covers both prepositions.
        return OnUseWith(indirectObject);
    }

    protected virtual bool OnUseWith(Item indirectObject)
    {
        Say($"I don't know how to do that.");
        return true;
    }
    protected virtual bool OnWake()
    {
        Say($"{TheDesc.Capitalize()} cannot be woken.");
        return true;
    }

    protected virtual bool OnWakeWith(Item indirectObject)
    {
        Say($"{TheDesc.Capitalize()} cannot be woken.");
        return true;
    }

    protected virtual bool OnWear()
    {
        Say($"You cannot wear {TheDesc}.");
        return true;
    }

    protected virtual bool OnWhisperTo()
    {
        return OnWhisperWith();
    }

    protected virtual bool OnWhisperWith()
    {
        GameContext.Instance.Engine.Say($"{TheDesc.Capitalize()} {DoOrDoes} not look too talkative.");
        return true;
    }

    protected virtual bool OnYellTo()
    {
        return OnYellWith();
    }

    protected virtual bool OnYellWith()
    {
        GameContext.Instance.Engine.Say($"{TheDesc.Capitalize()} {DoOrDoes} not look too talkative.");
        return true;
    }
    #endregion
}
