/*
 * Models a fixed, closable door that can be opened, closed, locked and unlocked with a key matched
 * by InternalId, and entered to move the player. Locking and unlocking go through OnLockWith and
 * OnUnlockWith; plain LOCK, plain UNLOCK and using a key on the door route into them. A first
 * successful unlock enables automatic unlocking on that key, so later plain commands work while
 * the player carries it. CanEnter opens a closed, unlocked door on the way through. OnEnter asks
 * the player's current location which direction this door lies in and moves the player that way.
 */
using System;
using StorytellerEngine.Parser;
using StorytellerEngine.Utils;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Library;
using Newtonsoft.Json;

namespace StorytellerEngine.GameEntities
{
    public class Door : TravelThroughRoom
    {
        public string? MyKey { get; set; }

        public Door(string? internalId): base(internalId)
        {
            // Starts open and unlocked, since State None clears any states; Lockable is added only
            // through IsLockable.
            Flags = ItemFlags.Fixed | ItemFlags.Closable | ItemFlags.Silent;
            State = ItemState.None;
        }

        protected internal override void CreateFromDescription(GameEntityDescription desc)
        {
            base.CreateFromDescription(desc);

            // Read from the description property "mykey"; null when absent, which makes HasKey
            // false.
            MyKey = desc.GetProperty(nameof(MyKey).ToLower(), null);
        }

        /// <summary>
        /// Stores the key's class name, so IsMyKey matches only a key whose InternalId equals that
        /// name.
        /// </summary>
        protected void SetMyKey<T>() where T : Key
        {
            MyKey = typeof(T).Name;
        }

        protected bool HasKey
        {
            get
            {
                return !String.IsNullOrEmpty(MyKey);
            }
        }

        protected Key GetMyKey()
        {
            return this.GameState.Find<Key>(MyKey);
        }

        /// <summary>
        /// Keys are matched purely by InternalId, not by type.
        /// </summary>
        protected bool IsMyKey(Item withObject)
        {
            return MyKey == withObject.InternalId;
        }

        protected void IsLockable()
        {
           Flags |= ItemFlags.Lockable;
        }

        protected void IsClosed()
        {
            SetState(ItemState.Closed);
        }

        protected void IsOpened()
        {
            UnsetState(ItemState.Closed);
        }

        protected void IsLocked()
        {
            SetState(ItemState.Locked);
        }

        protected void IsUnlocked()
        {
            UnsetState(ItemState.Locked);
        }

        /// <summary>
        /// Pushing or pulling never moves the door; both only print a hint.
        /// </summary>
        protected override bool OnPull()
        {
            GameContext.Instance.Engine.Say("This ain't no saloon, try opening or closing doors in this game!");
            return true;
        }

        protected override bool OnPush()
        {
            GameContext.Instance.Engine.Say("This ain't no saloon, try opening or closing doors in this game!");
            return true;
        }

        /// <summary>
        /// The open check comes before the locked check, so an open door reports "already opened"
        /// even if Locked is set.
        /// </summary>
        protected override bool OnOpen()
        {
            if (!HasFlag(ItemFlags.Closable)) { return base.OnOpen(); }
            if (!HasState(ItemState.Closed))
            {
                Say(TheDesc.Capitalize() + " " + IsOrAre + " already opened.");
            }
            else if (HasState(ItemState.Locked))
            {
                Say(TheDesc.Capitalize() + " " + IsOrAre + " locked.");
            } else
            {
                UnsetState(ItemState.Closed);
                DoorOpened(false);
            }
            return true;
        }

        protected override bool OnClose()
        {
            if (!HasFlag(ItemFlags.Closable)) { return base.OnClose(); }
            if (HasState(ItemState.Closed))
            {
                GameContext.Instance.Engine.Say(TheDesc.Capitalize() + " " + IsOrAre + " already closed.");
            }
            else
            {
                SetState(ItemState.Closed);
                DoorClosed();
            }
            return true;
        }

        /// <summary>
        /// Plain UNLOCK uses the door's key only when the player carries it and the key has
        /// IsAutomaticUnlockEnabled set; otherwise the base verb answers.
        /// </summary>
        protected override bool OnUnlock()
        {
            if (HasKey)
            {
                var key = this.GameState.Find<Key>(this.MyKey);
                if (this.GameState.Player.IsCarrying(key) && key.IsAutomaticUnlockEnabled)
                {
                    this.UnlockWith(key);
                    return true;
                }
            }

            return base.OnUnlock();
        }

        protected override bool OnUnlockWith(Item withObject)
        {
            if (!HasFlag(ItemFlags.Lockable))
            {
                return base.OnUnlockWith(withObject);
            }

            // A door without a key can never be unlocked by any object.
            if (!HasKey || !IsMyKey(withObject))
            {
                Say(withObject.TheDesc.Capitalize() + " does not seem to open " + TheDesc);
            }
            else if (!HasState(ItemState.Locked))
            {
                Say(TheDesc.Capitalize() + " does not seem to be locked.");
            }
            else
            {
                UnsetState(ItemState.Locked);
                DoorUnlocked(withObject);
            }
            return true;
        }

        /// <summary>
        /// Try to unlock this door with the specified key.
        /// </summary>
        public bool UnlockWith(Key key)
        {
            return OnUnlockWith(key);
        }

        /// <summary>
        /// Try to lock this door with the specified key.
        /// </summary>
        public bool LockWith(Key key)
        {
            return OnLockWith(key);
        }

        /// <summary>
        /// Using any Key on the door tries to unlock it, never to lock it.
        /// </summary>
        protected override bool OnUseWith(Item indirectObject)
        {
            if (indirectObject is Key)
            {
                return OnUnlockWith(indirectObject);
            }
            return base.OnUseWith(indirectObject);
        }

        /// <summary>
        /// Mirrors OnUnlock: the same carried key with the automatic flag allows plain LOCK.
        /// </summary>
        protected override bool OnLock()
        {
            if (HasKey)
            {
                Key? key = this.GameState.Find<Key>(this.MyKey);
                if (this.GameState.Player.IsCarrying(key) && key.IsAutomaticUnlockEnabled)
                {
                    this.LockWith(key);
                    return true;
                }
            }
            return base.OnLock();
        }

        protected override bool OnLockWith(Item withObject)
        {
            if (!HasFlag(ItemFlags.Lockable))
            {
                return base.OnLockWith(withObject);
            }

            if (String.IsNullOrEmpty(MyKey) || MyKey != withObject.InternalId)
            {
                Say(withObject.TheDesc.Capitalize() + " does not seem to lock " + TheDesc);
            }
            else if (HasState(ItemState.Locked))
            {
                Say(this.TheDesc.Capitalize() + " " + IsOrAre + " already locked.");
            } else
            {
                // Locking an open door also closes it in the same step, with its own message.
                if (!HasState(ItemState.Closed))
                {
                    SetState(ItemState.Locked | ItemState.Closed);
                    DoorClosedAndLocked();
                } else
                {
                    SetState(ItemState.Locked);
                    DoorLocked();
                }
            }
            return true;
        }

        /// <summary>
        /// isAutomaticAction is true only when called from CanEnter, where the parenthesised
        /// message shows the door was opened on the player's behalf.
        /// </summary>
        protected virtual void DoorOpened(bool isAutomaticAction = false)
        {
            if (isAutomaticAction)
            {
                Say("(You open " + TheDesc + ".)");
                return;
            }
            Say("You open " + TheDesc + ".");
        }

        protected virtual void DoorClosed()
        {
            Say("You close " + TheDesc + ".");
        }

        protected virtual void DoorClosedAndLocked()
        {
            Say("You close and lock " + TheDesc + ".");
        }

        protected virtual void DoorLocked()
        {
            Say("You lock " + TheDesc + ".");
        }

        protected virtual void DoorUnlocked(Item withKey)
        {
            Say($"You unlock {TheDesc} with {withKey.TheDesc}.");
            // Enables plain UNLOCK and LOCK with this key from now on; the flag lives on the key,
            // so it holds for every door that names this key.
            if (withKey is Key key)
            {
                key.IsAutomaticUnlockEnabled = true;
            }
        }

        /// <summary>
        /// Prints only LongDescription, skipping the base description.
        /// </summary>
        public override void Describe(bool byVerb=false)
        {
            GameContext.Instance.Engine.Say(this.LongDescription);
        }

        /// <summary>
        /// Has side effects: a closed, unlocked door is opened here and entry is allowed; a locked
        /// one refuses with a message; an open door defers to the base check.
        /// </summary>
        public override bool CanEnter()
        {
            if (HasState(ItemState.Closed) && !HasState(ItemState.Locked))
            {
                // open it first.
                UnsetState(ItemState.Closed);
                DoorOpened(true);
                return true;
            }
            else if (HasState(ItemState.Closed) && HasState(ItemState.Locked))
            {
                Say(TheDesc.Capitalize() + " " + IsOrAre + " locked.");
                return false;
            }
            return base.CanEnter();
        }

        /// <summary>
        /// Moves the player through the regular movement path, in the direction the current
        /// location maps to this door; with no current location the base verb runs.
        /// </summary>
        protected override bool OnEnter()
        {
            var player = this.GameState.Player;
            var current = player.Location;

            if (current != null)
            {
                RoomDirections dir = current.GetDirectionFor(this);
                player.MakePlayerMove(dir);
                return true;
            }

            return base.OnEnter();
        }
    }
}
