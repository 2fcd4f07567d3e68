/*
 * Models a game character as a container whose contents hold what it carries, wears and has
 * learnt. It tracks a room through EnterNewLocation and LeaveCurrentLocation, and SaveItem,
 * RestoreItem and ValidateItemState persist and reload that room and the worn list. Sleeping and
 * dead are item flags set only through ChangeActorState, and the talk, wake and idle handlers
 * check them before doing anything. CreateFromDescription reads the talk score and the weighted
 * idle actions that OnIdle later draws from.
 */
using StorytellerEngine.Dialog;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.GameLibrary.DSL;
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities;

/// <summary>
/// Represents all entities that are capable of some form of action: NPCs,
/// Monsters, Aliens, The Player etc
/// </summary>
public class Actor : Container
{
    #region Attributes

    private ActorDialog actorDialog;

    public Room Location { get; set; }
    public List<Wearable> Worn { get; set; }
    /// <summary>
    /// Points added to the game score on the first conversation only; zero or a negative value
    /// awards nothing.
    /// </summary>
    public int ScoreForTalking { get; set; }
    /// <summary>
    /// Percent chance per OnIdle call that an idle action is shown; 0 turns idling off.
    /// </summary>
    public int IdleActionChance { get; set; }
    /// <summary>
    /// Each entry's share of the summed weights sets how often its text is picked. This stays null
    /// unless the description has idleActions.
    /// </summary>
    public List<(int weight, string action)> IdleActions { get; set; }

    public ActorDialog Dialog
    {
        get => actorDialog;
        // The dialog gets a back-reference to this actor as it is stored, so the assigned value
        // must not be null.
        set => (actorDialog = value).Actor = this;
    }

    #endregion

    #region Construction

    public Actor(string internalId) : base(internalId)
    {
        // These run after the base constructor, so they override whatever flags Container set.
        Flags |= ItemFlags.SilentContainer;
        Flags &= ~ItemFlags.TransparentContainer;
    }
    
    protected override void SaveItem(GameObjectData saveState)
    {
        base.SaveItem(saveState);
        // The key is written only when there is a room; ValidateItemState treats a missing key as
        // having no location.
        if (Location != null) saveState.ObjectState["Location"] = Location?.InternalId;
        // Only ids are stored; RestoreItem resolves them back to Wearable objects.
        if (Worn != null) saveState.ObjectState["Worn"] = Worn.Select(i => i.InternalId).ToArray();
    }

    protected override void RestoreItem(GameState game, GameObjectData data)
    {
        base.RestoreItem(game, data);
        if (data.ObjectState.ContainsKey("Location"))
        {
            // The saved id is resolved against the restored game rather than kept as text.
            Location = game.Find<Room>(data.ObjectState["Location"].ToString());
        }

        if (data.ObjectState.ContainsKey("Worn"))
        {
            var worn = data.GetArrayFromObjectState<string>("Worn");

            foreach (var itemId in worn)
            {
                // Items already in Worn are skipped, so restoring over a live list does not add
                // duplicates.
                if (Worn?.Any(i => i.InternalId == itemId) == true) continue;
                // Ids that do not resolve to a Wearable are ignored. Wear runs without the take
                // check so restoring cannot be blocked by take rules, but it still adds the item
                // to the contents and calls ItemPickedUp.
                if (game.Find<Item>(itemId) is Wearable item) Wear(item, false);
            }
        }
    }

    protected override bool ValidateItemState(GameState game, GameObjectData data)
    {
        // A save made while the actor had no room has no Location key, so any current room is
        // dropped to match it.
        if (!data.ObjectState.ContainsKey("Location")) Location = null;
        return base.ValidateItemState(game, data);
    }

    protected internal override void CreateFromDescription(GameEntityDescription desc)
    {
        base.CreateFromDescription(desc);
        // The property is parsed strictly, so a non-numeric talkscore throws.
        ScoreForTalking = int.Parse(desc.GetProperty("talkscore", "0"));
        IdleActionChance = desc.GetIntProperty("idleActionChance", 0);
        var idleActions = desc.GetProperty("idleActions", null);
        if (idleActions != null)
        {
            IdleActions = new List<(int weight, string action)>();
            // The format is "weight,text" entries separated by semicolons. For example, "3,{T}
            // yawns.;1,{T} coughs." gives (3, "{T} yawns.") and (1, "{T} coughs.").
            foreach (var idleAction in idleActions.Split(';'))
            {
                // Only the first comma splits an entry, so the text may contain commas but not
                // semicolons. An entry with no comma gives -1 here and makes Substring throw.
                var commaPos = idleAction.IndexOf(',');
                var weight = int.Parse(idleAction.Substring(0, commaPos));
                var action = idleAction.Substring(commaPos + 1);

                IdleActions.Add((weight, action));
            }
        }
    }
    
    #endregion

    #region Room movement and location tracking

    public virtual void EnterNewLocation(Room room, RoomDirections direction = RoomDirections.None, bool force = false)
    {
        // Re-entering the same room, compared by id, does nothing, so no leave or enter messages
        // are produced.
        if(Location != null && room.InternalId == Location.InternalId) return;
        // The old room is told first; LeaveCurrentLocation also clears Location before the new one
        // is set.
        LeaveCurrentLocation(direction);
        Location = room;
        room.ActorEnters(this, direction);
    }

    public virtual void LeaveCurrentLocation(RoomDirections exitDirection = RoomDirections.None)
    {
        if (Location != null)
        {
            Location.ActorLeaves(this, exitDirection);
        }
        
        Location = null;
    }
    #endregion

    #region Conversation stuff
    
    public virtual void SayAsActor(string text, bool alreadySaidSomething = false)
    {
        var whinge = alreadySaidSomething ? "continues" : "says";
        // Uses the first phrasing for a single line and "continues" when the caller says the actor
        // already spoke.
        Say("{cyan}" + TheDesc.Capitalize() + " " + whinge + ":{} " + text + "\n");
        Say("");
    }
    
    public virtual void EmoteAsActor(string text)
    {
        Say(TheDesc.Capitalize() + " " + text + "\n");
        Say("");
    }
    
    protected override bool OnTalkWith()
    {
        if (IsSleeping)
        {
            SayAsActor("Zzzzz...");
            return true;
        }
        
        if (IsDead)
        {
            Say(TheDesc.Capitalize() + " is silent as the grave.");
            return true;
        }
        
        // The score check runs only after the sleeping and dead checks, so talking to a sleeping
        // or dead actor earns nothing.
        if (ScoreForTalking > 0)
        {
            // The TalkedWith flag makes the award one-time per actor.
            if (!HasItemFlag("TalkedWith"))
            {
                SetItemFlag("TalkedWith");
                this.GameState.AddScore(ScoreForTalking);
            }
        }

        GameContext.Instance.Engine.StartDialog(this.Dialog);
        return true;
    }

    protected override bool OnYellWith()
    {
        SayAsActor("No need to yell, I can hear you perfectly fine.");
        return true;
    }

    protected override bool OnWhisperWith()
    {
        SayAsActor("Do speak up please, no need to be so quiet!");
        return true;
    }
    
    protected override bool OnAttack()
    {
        Say("I don't think " + TheDesc + " would like to be attacked. Violence rarely if ever solves anything. At least in this game.");
        return true;
    }

    protected override bool OnAttackWith(Item indirectObject)
    {
        Say("I don't think " + TheDesc + " would like to be attacked. Violence rarely if ever solves anything. At least in this game.");
        return true;
    }

    protected override bool OnKick()
    {
        Say("I don't think " + TheDesc + " would like to be kicked. Violence rarely if ever solves anything. At least in this game.");
        return true;
    }

    protected override bool OnBreak()
    {
        return false;
    }

    protected override bool OnSearch()
    {
        Say("I think " + TheDesc + " would object to being searched. Refused.");
        return true;
    }
    #endregion

    #region Item carrying

    /// <summary>
    /// Determines whether or not the <see cref="Actor"/> can accept the offer of an <see cref="Item"/> in response to an <see cref="AskForAbility"/> ability, for example.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public virtual bool CanAccept(Item item)
    {
        return false;
    }

    public virtual void Accept(Item item)
    {
        // Override CanAccept as well; by default every offer is refused before Accept is reached.
        AddContent(item);
    }

    public virtual void Refuse(Item item)
    {
        Say(TheDesc.Capitalize() + " does not want " + item.TheDesc + ".");
    }
    
    /// <summary>
    /// Returns false when there are no contents yet.
    /// </summary>
    public bool IsCarrying(Item item) => Contents?.Contains(item) ?? false;

    public override bool CanRemoveContent(Item item)
    {
        return false; // override here in case actor wants to give away something...
    }

    public override void ExplainWhyCannotRemove(Item item)
    {
        Say($"{TheDesc.Capitalize()} refuses to give you {item.TheDesc}");
    }

    public bool Wear(Wearable item, bool checkIfItemCanBeTaken = true)
    {
        // The list is created on first use, which is why other members null-check Worn.
        if (Worn == null) Worn = new List<Wearable>();
        // The take check is skipped for items already among the contents, so an item the actor
        // already carries can always be put on.
        if (checkIfItemCanBeTaken && !Contains(item) && !item.CanActorTakeItem(this))
        {
            item.ExplainWhyCannotTakeItem();
            return false;
        }

        AddContent(item);
        item.ItemPickedUp(false);
        Worn.Add(item);
        return true;
    }

    public void TakeOff(Wearable item)
    {
        // This only removes the item from the worn list; it stays among the contents.
        Worn.Remove(item);
    }

    public bool IsWorn(Wearable item) => Worn?.Contains(item) ?? false;

    #endregion

    #region Idling

    /// <summary>
    /// Called by the game when the player issues a command.
    /// Intended for NPCs and other characters to do their idle actions
    /// from time to time.
    /// </summary>
    public virtual void OnIdle()
    {
        if (IsDead || IsSleeping) return;
        
        if (IdleActionChance > 0 && GameState.Random.Next(100) < IdleActionChance)
        {
            // Example: with weights 3 and 1 the total is 4, so r is 0 to 3. Values 0, 1 and 2 stop
            // at the first entry (cumulative 3), and 3 stops at the second (cumulative 4).
            var totalWeight = IdleActions.Sum(x => x.weight);
            var r = GameState.Random.Next(totalWeight);
            var i = 0;
            var cumulativeWeight = 0;
            while (true)
            {
                cumulativeWeight += IdleActions[i].weight;
                // The loop ends because r is always less than the final cumulative weight, which
                // equals the total.
                if (r < cumulativeWeight) break;
                i++;
            }

            var (_, text) = IdleActions[i];
            // "{T}" becomes the capitalised description for sentence starts, and "{t}" becomes the
            // plain one.
            Say(text.Replace("{T}", TheDesc.Capitalize()).Replace("{t}", TheDesc));
        }
    }
    #endregion

    #region Ability judo
    
    public void Learn(ActorAbility ability)
    {
        // The ability is stored as content before it is notified, so AbilityLearnt sees it already
        // held.
        AddContent(ability);
        ability.AbilityLearnt(this);
    }

    public void ChangeActorState(ActorState state)
    {
        switch (state)
        {
            case ActorState.Normal:
                // The wake message is chosen before the flag is cleared, and only when the actor
                // is in the same room as the player.
                if (IsSleeping && Location == GameState.Player.Location)
                {
                    Say(TheDesc.Capitalize() + " wakes up yawning.");
                }
                // Each state leaves at most one of the two flags set, so IsSleeping and IsDead are
                // never both true through this method.
                UnsetItemFlag("Is_Sleeping");
                UnsetItemFlag("Is_Dead");
                break;
            case ActorState.Sleeping:
                SetItemFlag("Is_Sleeping");
                UnsetItemFlag("Is_Dead");
                break;
            case ActorState.Dead:
                UnsetItemFlag("Is_Sleeping");
                SetItemFlag("Is_Dead");
                break;
        }
    }

    public bool IsSleeping => HasItemFlag("Is_Sleeping");
    public bool IsDead => HasItemFlag("Is_Dead");

    public override string GetLongDescription()
    {
        var desc = base.GetLongDescription();
        if (IsSleeping) desc = desc + " " + TheDesc.Capitalize() + " is sleeping.";
        if (IsDead) desc = desc + " " + TheDesc.Capitalize() + " is dead.";
        return desc;
    }
    #endregion

    #region Waking an actor up
    
    protected override bool OnShake()
    {
        // Shaking follows exactly the same rules and messages as waking.
        return OnWake();
    }
    
    protected override bool OnWake()
    {
        // NOTE: dead people cannot be woken up
        if (IsDead)
        {
            Say("The dead cannot be woken!");
            return true;
        }
        
        if (!IsSleeping)
        {
            Say(TheDesc.Capitalize() + " is not sleeping. No need for waking!");
            return true;
        }

        // Checked last, so refusals only apply to a sleeping, living actor.
        if (!CanBeWoken())
        {
            Say(TheDesc.Capitalize() + " refuses to wake up.");
            return true;
        }
        
        ChangeActorState(ActorState.Normal);
        return true;
    }
    
    protected override bool OnWakeWith(Item indirectObject)
    {
        if (IsDead)
        {
            Say("The dead cannot be woken!");
            return true;
        }
        
        if (!IsSleeping)
        {
            Say(TheDesc.Capitalize() + " is not sleeping. No need for waking!");
            return true;
        }

        if (!CanBeWokenWith(indirectObject))
        {
            Say(TheDesc.Capitalize() + " does not wake up.");
            return true;
        }
        
        ChangeActorState(ActorState.Normal);
        return true;
    }

    protected virtual bool CanBeWoken() => true;
    /// <summary>
    /// Waking with an item fails unless a subclass overrides this to accept that item.
    /// </summary>
    protected virtual bool CanBeWokenWith(Item item) => false;
    
    #endregion
}
