/*
 * Lets the player sit or lie on or in a container item, which becomes a sub-location holding them.
 * Each posture handler checks its matching flag, then calls EnterSubLocation with Sitting or
 * Lying. On success it runs a hook, which is empty here, and otherwise it defers to the base
 * handler. EnterSubLocation handles three cases: the actor is already there in that posture, is
 * there in another posture, or stands in the room that holds the furniture. Any other placement
 * throws. Messages are built from the player's current posture and the item's flags.
 */
using Newtonsoft.Json.Serialization;
using StorytellerEngine.GameLibrary;

namespace StorytellerEngine.GameEntities.AbstractItems;

public class Furniture : Container {
    public Furniture(string internalId) : base(internalId) {
    }

    protected override bool OnSitOnto() {
        if(!HasFlag(ItemFlags.SitOn)) {
            return base.OnSitOnto();
        }

        if(EnterSubLocation(GameState.Player, ItemState.Sitting)) {
            ActorSatDown(GameState.Player);
            return true;
        }
        return base.OnSitOnto();
    }
    protected override bool OnSitInto() {
        if(!HasFlag(ItemFlags.SitIn)) {
            return base.OnSitInto();
        }
        if(EnterSubLocation(GameState.Player, ItemState.Sitting)) {
            ActorSatDown(GameState.Player);
            return true;
        }
        return base.OnSitInto();
    }

    protected override bool OnLieInto() {
        if(!HasFlag(ItemFlags.LieIn)) {
            return base.OnLieInto();
        }
        if(EnterSubLocation(GameState.Player, ItemState.Lying)) { 
            ActorLayDown(GameState.Player);
            return true;
        }
        return base.OnLieInto();
    }
    protected override bool OnLieOnto() {
        if(!HasFlag(ItemFlags.LieOn)) {
            return base.OnLieOnto();
        }
        if (EnterSubLocation(GameState.Player, ItemState.Lying)) {
            ActorLayDown(GameState.Player);
            return true;
        }
        return base.OnLieOnto();
    }

    private bool EnterSubLocation(Actor actor, ItemState subLocationState) {
        // Example: a player already lying on a bed who lies down again gets the already message,
        // and success is reported with no change.
        if(actor.Container == this && actor.HasState(subLocationState)) {
            if(actor is PlayerActor) {
                SayAlreadyInSubLocation();
            }
            return true;
        }
        if(actor.Container == this && !actor.HasState(subLocationState)) {
            // Both postures are cleared before the new one is set, so sitting and lying are never
            // both left on the actor.
            actor.UnsetState(ItemState.Sitting | ItemState.Lying);
            actor.SetState(subLocationState);
            if(actor is PlayerActor) {
                SayEnteredSublocation();
                GameState.Player.AfterChangeSubLocation();
            }
        } else if(Container == actor.Location) {
            AddContent(actor);
            actor.SetState(subLocationState);
            if(actor is PlayerActor) {
                SayEnteredSublocation();
                GameState.Player.AfterChangeSubLocation();
            }
        } else {
            throw new System.InvalidOperationException($"Something is not quite right, furniture location is not where player is.");
        }
        return true;
    }

    protected virtual void SayEnteredSublocation() {
        string verb = "";
        // Reads the player's posture, so it must run after EnterSubLocation has set Sitting or
        // Lying, or it throws.
        if(GameState.Player.HasState(ItemState.Sitting)) {
            verb = "sit";
        } else if(GameState.Player.HasState(ItemState.Lying)) {
            verb = "lie";
        } else {
            throw new System.InvalidOperationException();
        }

        string prepos = "";
        // The preposition comes from the item's flags, and the on flags are checked before the in
        // flags.
        if(HasFlag(ItemFlags.LieOn|ItemFlags.SitOn)) {
            prepos = "on";
        } else if(HasFlag(ItemFlags.LieIn|ItemFlags.SitIn)) {
            prepos = "in";
        } else {
            throw new System.InvalidOperationException();
        }
        
        Say($"You {verb} {prepos} {TheDesc}.");
    }

    protected virtual void SayAlreadyInSubLocation() {
        string verb = "";
        // Uses the same posture and flag checks as SayEnteredSublocation, so the same states that
        // let that method throw make this one throw.
        if(GameState.Player.HasState(ItemState.Sitting)) {
            verb = "sitting";
        } else if(GameState.Player.HasState(ItemState.Lying)) {
            verb = "lying";
        } else {
            throw new System.InvalidOperationException();
        }

        string prepos = "";
        if(HasFlag(ItemFlags.LieOn|ItemFlags.SitOn)) {
            prepos = "on";
        } else if(HasFlag(ItemFlags.LieIn|ItemFlags.SitIn)) {
            prepos = "in";
        } else {
            throw new System.InvalidOperationException();
        }
        
        Say($"You are already {verb} {prepos} {TheDesc}.");
    }

    /// <summary>
    /// Called after the player sits down; empty here, so subclasses can react.
    /// </summary>
    protected virtual void ActorSatDown(Actor actor) {
        
    }

    /// <summary>
    /// Called after the player lies down; empty here, so subclasses can react.
    /// </summary>
    protected virtual void ActorLayDown(Actor actor) {
        
    }
}
