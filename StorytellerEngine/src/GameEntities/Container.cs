/*
 * Models an item that holds other items in, on, under or behind itself. It records the link in two
 * places: the Contents list on the container, and on each held item its Container property plus a
 * location state (IsIn, IsOn, IsUnder, IsBehind). AddContent and RemoveContent keep these in step
 * and fire the AfterItemAdded and AfterItemRemoved hooks. The container's location flags decide
 * where new items go and which phrase describes them. Closed, Transparent, Secret and Found decide
 * what Describe, opening and the search and look verbs report, and searching marks hidden items
 * Found so later descriptions list them.
 */
using System;
using System.Collections.Generic;
using StorytellerEngine.Library;
using StorytellerEngine.Parser;
using StorytellerEngine.Parser.Dictionary;
using StorytellerEngine.Utils;
using Newtonsoft.Json;
using StorytellerEngine.Events;
using StorytellerEngine.GameLibrary;
using System.Linq;

namespace StorytellerEngine.GameEntities
{
    public class Container : Item
    {
        /// <summary>
        /// Null until the first AddContent creates it; Contains and GetContents treat null as
        /// empty.
        /// </summary>
        public List<Item>? Contents { get; set; }

        public Container(string? internalId) : base(internalId)
        {
            // New containers default to holding items inside and are Silent; subclasses swap the
            // location flag in their own constructors.
            this.Flags = ItemFlags.Silent | ItemFlags.InContainer;
        }

        public string ContainedDescription
        {
            get
            {
                string containedIn = "";

                // Later checks override earlier ones, so with both OnContainer and UnderContainer
                // set the word is "under"; with no location flag the result is the description
                // with a leading space.
                if (HasFlag(ItemFlags.OnContainer)) { containedIn = "on"; }
                if (HasFlag(ItemFlags.InContainer)) { containedIn = "in"; }
                if (HasFlag(ItemFlags.BehindContainer)) { containedIn = "behind"; }
                if (HasFlag(ItemFlags.UnderContainer)) { containedIn = "under"; }

                return containedIn + " " + this.TheDesc;
            }
        }

        /// <summary>
        /// Contents are listed when they can be seen and the container is not a SilentContainer,
        /// and that branch returns, so the closed remark is reached only when the contents were not
        /// listed.
        /// </summary>
        public override void Describe(bool byVerb = false)
        {
            base.Describe(byVerb);

            if (!HasFlag(ItemFlags.SilentContainer) && CanSeeContent())
            {
                DescribeContents();
                return;
            }

            if (HasFlag(ItemFlags.AnnounceOpenClosed) && 
                HasFlag(ItemFlags.Closable) && 
                HasState(ItemState.Closed))
            {
                Say(this.TheDesc.Capitalize() + " " + IsOrAre + " closed.");
            }
        }

        /// <summary>
        /// Describes the location named by the container's flags first, using ContainerDescription
        /// when a subclass supplies one, then each of the other three locations with its default
        /// phrase. Only an in-container reports being empty, and only when
        /// shouldAlsoDescribeIfEmpty is true; empty secondary locations say nothing. Example: an
        /// OnContainer whose TheDesc is "the table", with a lamp on it and a coin under it, gives
        /// "On the table you see a lamp." then "Under the table you see a coin."
        /// </summary>
        public virtual void DescribeContents(bool shouldAlsoDescribeIfEmpty = true)
        {
            List<ItemState> remainingLocations = new List<ItemState>()
            {
                ItemState.IsOn,
                ItemState.IsIn,
                ItemState.IsUnder,
                ItemState.IsBehind
            };
            Dictionary<ItemState, string> locationDescription = new Dictionary<ItemState, string>()
            {
                [ItemState.IsBehind] = "Behind " + this.TheDesc + " you see",
                [ItemState.IsUnder] = "Under " + this.TheDesc + " you see",
                [ItemState.IsIn] = "In " + this.TheDesc + " you see",
                [ItemState.IsOn] = "On " + this.TheDesc + " you see"
            };

            var containerDescription = ContainerDescription ?? "You see";
            var stateIfEmpty = false;
            // The first matching flag below wins, in the order On, In, Behind, Under. With no
            // location flag this stays None, which has no default phrase, so "You see" is kept.
            var containedLocation = ItemState.None;
            // The location comes from the flags; a subclass ContainerDescription replaces only the
            // default phrase for it.
            if (HasFlag(ItemFlags.OnContainer))
            {
                containedLocation = ItemState.IsOn;
            } else if (HasFlag(ItemFlags.InContainer))
            {
                containedLocation = ItemState.IsIn;
                stateIfEmpty = shouldAlsoDescribeIfEmpty;
            } else if (HasFlag(ItemFlags.BehindContainer))
            {
                containedLocation = ItemState.IsBehind;
            } else if (HasFlag(ItemFlags.UnderContainer))
            {
                containedLocation = ItemState.IsUnder;
            }

            if (ContainerDescription == null && locationDescription.ContainsKey(containedLocation))
            {
                containerDescription = locationDescription[containedLocation];
            }

            DescribeContainedLocation(containedLocation, containerDescription, stateIfEmpty);
            // Removing the primary location keeps it from being described twice; when it is None
            // nothing is removed and all four locations follow.
            remainingLocations.Remove(containedLocation);

            remainingLocations.ForEach(l =>
            {
                DescribeContainedLocation(l, locationDescription[l], false);
            });
        }

        /// <summary>
        /// Builds one sentence from the visible items at a location. None gives the empty remark,
        /// but only when stateIfEmpty is set; one gives "phrase a key."; more give a comma list
        /// with "and" before the last, so three items give "phrase a key, a coin and a map."
        /// </summary>
        protected void DescribeContainedLocation(ItemState containedLocation, string containerDescription, bool stateIfEmpty = false)
        {
            // ToArray runs the lazy query once, so the length checks and the indexing below see
            // the same items.
            var items = GetContents(containedLocation).ToArray();

            if (items.Length == 0 & stateIfEmpty)
            {
                Say(this.TheDesc.Capitalize() + " " + IsOrAre + " empty.");
            }
            else if (items.Length == 1)
            {
                GameContext.Instance.Engine.Say(containerDescription + " " + items[0].ADesc + ".");
            } 
            else if (items.Length > 1)
            {
                var descriptions = String.Join(", ", items.Take(items.Length-1).Select(a => a.ADesc));
                GameContext.Instance.Engine.Say($"{containerDescription} {descriptions} and {items[items.Length - 1].ADesc}.");
            }
        }

        /// <summary>
        /// Returns a lazy filter over Contents, so a caller that enumerates it twice sees any state
        /// changes made in between. Actors and Silent items are always left out; with
        /// onlyVisibleItems, Secret items appear only once they are Found.
        /// </summary>
        protected IEnumerable<Item> GetContents(
            ItemState containedLocations = ItemState.IsOn | ItemState.IsIn | ItemState.IsUnder | ItemState.IsBehind, 
            bool onlyVisibleItems = true)
        {
            if (Contents == null)
            {
                return Array.Empty<Item>();
            }

            var visibleContent = Contents.Where(c => !(c is Actor) && !c.HasFlag(ItemFlags.Silent) && c.HasState(containedLocations));
            if (onlyVisibleItems)
            {
                visibleContent = visibleContent.Where(c => (!c.HasFlag(ItemFlags.Secret)) || c.HasState(ItemState.Found));
            }
            return visibleContent;
        }

        /// <summary>
        /// Subclasses override this to replace the opening phrase for the container's primary
        /// location in DescribeContents; null keeps the default phrase.
        /// </summary>
        protected virtual string? ContainerDescription => null;

        public bool Contains(Item item)
        {
           return Contents?.Contains(item) ?? false;
        }

        /// <param name="item">The item to add to this container</param>
        /// <param name="containedLocation">In which location the item should be placed in the container</param>
        public virtual void AddContent(Item item, ItemState? containedLocation = null, bool removeFromPreviousLocation = true)
        {
            // Adding an item already held only refreshes its Container link: its location state is
            // left as it was and AfterItemAdded does not fire again.
            bool isNewContent = false;

            if (Contents == null)
            {
                Contents = new List<Item>();
            }

            if (!Contains(item))
            {
                // When false, the item stays listed in its previous container as well.
                if (removeFromPreviousLocation)
                {
                    // remove from previous location
                    if (item.Container != null && item.Container != this)
                    {
                        item.Container.RemoveContent(item);
                    }
                }
                // The item is appended only after the old holder has let go. That holder's
                // RemoveContent clears the item's location states and Container link, so if it ran
                // later it would wipe the placement set next.
                Contents.Add(item);
                SetContainedLocation(item, containedLocation);
                isNewContent = true;
            }

            // Set even for items already held, so afterwards the back-link points here.
            item.Container = this;
            if (isNewContent)
            {
                AfterItemAdded(item);
            }
        }

        /// <summary>
        /// No location is passed, so the item is placed according to the container's flags.
        /// </summary>
        public void AddContent(Item item, bool removeFromPreviousLocation)
        {
            AddContent(item, null, removeFromPreviousLocation);
        }

        /// <summary>
        /// The game's form AddContent(item, add: true): add takes the item from its previous holder.
        /// </summary>
        public void AddContent(Item item, bool add, ItemState? containedLocation = null) => AddContent(item, containedLocation, add);

        /// <summary>
        /// Uses all defaults: the item is placed according to the flags and taken from its previous
        /// holder.
        /// </summary>
        public void AddContainedItem(Item item) => AddContent(item);
        
        /// <summary>
        /// Does nothing for items not held here. Otherwise it clears the list entry, the location
        /// states and the back-link before the hook runs, so AfterItemRemoved sees the item already
        /// detached.
        /// </summary>
        public virtual void RemoveContent(Item item)
        {
            if (Contains(item))
            {
                Contents?.Remove(item);
                UnsetContainedLocation(item);
                item.Container = null;

                AfterItemRemoved(item);
            }
        }

        /// <summary>
        /// An explicit location replaces any previous one. Without one, an item that already has a
        /// location state keeps it; otherwise it gets one from the flags, checked in the order In,
        /// On, Behind, Under. With none of those flags the item gets no location state.
        /// </summary>
        void SetContainedLocation(Item item, ItemState? containedLocation = null)
        {
            if (containedLocation != null)
            {
                UnsetContainedLocation(item);
                item.SetState(containedLocation.Value);
            } else
            {
                if (item.HasState(ItemState.IsOn | ItemState.IsIn | ItemState.IsUnder | ItemState.IsBehind))
                    return;
                if (HasFlag(ItemFlags.InContainer))
                {
                    item.SetState(ItemState.IsIn);
                } else if  (HasFlag(ItemFlags.OnContainer))
                {
                    item.SetState(ItemState.IsOn);
                } else if (HasFlag(ItemFlags.BehindContainer))
                {
                    item.SetState(ItemState.IsBehind);
                } else if (HasFlag(ItemFlags.UnderContainer))
                {
                    item.SetState(ItemState.IsUnder);
                }
            }
        }

        void UnsetContainedLocation(Item item)
        {
            item.UnsetState(ItemState.IsOn | ItemState.IsIn | ItemState.IsUnder | ItemState.IsBehind);
        }

        /// <summary>
        /// Hook for subclasses. It is called only when the item was not already in Contents, after
        /// the item has been placed.
        /// </summary>
        protected virtual void AfterItemAdded(Item item)
        {

        }

        /// <summary>
        /// Hook for subclasses, called after the item has been detached.
        /// </summary>
        protected virtual void AfterItemRemoved(Item item)
        {

        }

        /// <summary>
        /// Override this method to determine if this container can accept the specified item using a PUT x IN y.
        /// Is called BEFORE moving the item to the container.
        /// </summary>
        public virtual bool CanAddContent(Item item)
        {
            // An item already held here is refused.
            if (Contains(item))
            {
                return false;
            }

            if (HasFlag(ItemFlags.Closable) && HasState(ItemState.Closed))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The default text covers only the closed case, whatever reason CanAddContent had.
        /// </summary>
        public virtual void ExplainWhyCannotAdd(Item item)
        {
            Say(this.TheDesc.Capitalize() + " is closed. Open it first.");
        }

        /// <summary>
        /// Override this method to determine if this container can be removed from its content.
        /// Is called BEFORE moving the item out of the container.
        /// Defaults to CanReachContent.
        /// </summary>
        public virtual bool CanRemoveContent(Item item)
        {
            return CanReachContent(item);
        }

        public virtual void ExplainWhyCannotRemove(Item item)
        {
            ExplainWhyCannotReach(item);
        }

        public virtual void ExplainWhyCannotReach(Item item)
        {
            Say("You cannot currently reach " + item.TheDesc + ".");
        }

        /// <summary>
        /// Determines if the local actor can see the items in this container, according to its current state and flags
        /// </summary>
        public bool CanSeeContent()
        {
            // An empty container counts as visible unless it is closable and closed, so Describe
            // and ContainerOpened still reach the empty remark; Transparent is not consulted in
            // this branch.
            if (Contents == null || Contents.Count == 0)
            {
                if (HasFlag(ItemFlags.Closable) && HasState(ItemState.Closed)) { return false; }
                return true;
            }

            // With contents, the result is true if at least one item passes the per-item check. A
            // closed, non-transparent box, or one holding only undiscovered Secret items, reports
            // false.
            return Contents.Any(i => CanSeeContent(i));
        }

        /// <summary>
        /// Determines if the local actor can see a specific item in this container, according to the container state and flags.
        /// </summary>
        public virtual bool CanSeeContent(Item item)
        {
            if (!this.Contains(item)) { return false; }
            if (item.HasFlag(ItemFlags.Secret) && !item.HasState(ItemState.Found))
            {
                return false;
            }

            // Transparent lets contents be seen through a closed container, but CanReachContent
            // still refuses them.
            if (HasFlag(ItemFlags.Closable) && HasState(ItemState.Closed) && !HasFlag(ItemFlags.Transparent)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines if the local actor can reach and move the items in this container, according to its current 
        /// state and flags.
        /// </summary>
        public virtual bool CanReachContent(Item item)
        {
            // A closed container blocks reach even when it is Transparent.
            if (!this.Contents.Contains(item)) { return false; }
            if (HasFlag(ItemFlags.Closable) && HasState(ItemState.Closed))
            {
                return false;
            }
            return true;
        }

        #region save and restore
        protected override void SaveItem(GameObjectData saveState)
        {
            base.SaveItem(saveState);

            if (this.Contents != null) saveState.ObjectState["Contents"] = this.Contents.Select(i => i.InternalId).ToArray();
        }

        protected override void RestoreItem(GameState game, GameObjectData data)
        {
            base.RestoreItem(game, data);

            // Ids already present are skipped, so only the missing items are added and the hook
            // does not fire twice for the same item.
            if (data.ObjectState.ContainsKey("Contents"))
            {
                var contentIds = data.GetArrayFromObjectState<string>("Contents");
                for (var i = 0; i < contentIds.Length; i++)
                {
                    var itemId = contentIds[i];
                    if (this.Contents?.Any(i => i.InternalId == itemId) != true)
                    {
                        var item = game.Find<Item>(itemId);
                        // Doors are added with removeFromPreviousLocation false, so a door stays
                        // listed in any container that already holds it; other items are taken
                        // from their previous holder.
                        this.AddContent(item, !(item is Door));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// A non-closable container falls back to the base verb. A locked, lockable one refuses
        /// before the closed check. A successful open hands the message and the content listing to
        /// ContainerOpened, and every closable branch returns true to mark the verb handled.
        /// </summary>
        protected override bool OnOpen()
        {
            if (!HasFlag(ItemFlags.Closable)) { return base.OnOpen(); }
            if (HasFlag(ItemFlags.Lockable))
            {
                if (HasState(ItemState.Locked))
                {
                    Say(TheDesc.Capitalize() + " " + IsOrAre + " locked.");
                    return true;
                }
            }
            if (HasState(ItemState.Closed))
            {
                UnsetState(ItemState.Closed);
                ContainerOpened();
            } else
            {
                Say(TheDesc.Capitalize() + " " + IsOrAre + " already open.");
            }
            return true;
        }

        /// <summary>
        /// There is no lock check, so closing works whether or not the container is locked.
        /// </summary>
        protected override bool OnClose()
        {
            if (!HasFlag(ItemFlags.Closable)) { return base.OnClose(); }
            if (HasState(ItemState.Closed))
            {
                Say(TheDesc.Capitalize() + " " + IsOrAre + " already closed.");
            } else
            {
                SetState(ItemState.Closed);
                ContainerClosed();
            }
            return true;
        }

        /// <summary>
        /// Listing right after opening shows the contents at once, including the empty remark for
        /// an in-container.
        /// </summary>
        protected virtual void ContainerOpened()
        {
            Say("You open " + this.TheDesc + ".");
            if (!HasFlag(ItemFlags.SilentContainer) && CanSeeContent())
            {
                DescribeContents();
            }
        }

        protected virtual void ContainerClosed()
        {
            Say("You close " + this.TheDesc + ".");
        }

        /// <summary>
        /// Searching applies only to in-containers. It asks GetContents with onlyVisibleItems
        /// false, so undiscovered Secret items are included, and marks them Found before
        /// describing. DescribeContainedLocation lists only visible items, so without Found set
        /// first those items would be left out.
        /// </summary>
        protected override bool OnSearch()
        {
            if (HasFlag(ItemFlags.InContainer))
            {
                if (HasFlag(ItemFlags.Closable) && HasState(ItemState.Closed))
                {
                    Say(TheDesc.Capitalize() + " is closed.");
                } else
                {
                    var items = GetContents(ItemState.IsIn, false);
                    if (items.Count() == 0)
                    {
                        Say("You find nothing of interest in " + TheDesc + ".");
                    } else
                    {
                        items.ForEach(itm => itm.SetState(ItemState.Found));
                        DescribeContainedLocation(ItemState.IsIn, "In " + TheDesc + " you find", false);
                    }
                }
                return true;
            }

            return base.OnSearch();
        }

        /// <summary>
        /// Same flow as OnSearch. OnLookIn routes here, so looking in also reveals Secret items.
        /// </summary>
        protected override bool OnSearchIn()
        {
            if (HasFlag(ItemFlags.InContainer))
            {
                if (HasFlag(ItemFlags.Closable) && HasState(ItemState.Closed))
                {
                    Say(TheDesc.Capitalize() + " is closed.");
                }
                else
                {
                    var items = GetContents(ItemState.IsIn, false);
                    if (items.Count() == 0)
                    {
                        Say("You find nothing of interest in " + TheDesc + ".");
                    }
                    else
                    {
                        items.ForEach(itm => itm.SetState(ItemState.Found));
                        DescribeContainedLocation(ItemState.IsIn, "In " + TheDesc + " you find", false);
                    }
                }
                return true;
            }

            return base.OnSearchIn();
        }

        /// <summary>
        /// Same flow for the surface, gated on OnContainer; the closed check still applies when an
        /// on-container is also closable.
        /// </summary>
        protected override bool OnSearchOn()
        {
            if (HasFlag(ItemFlags.OnContainer))
            {
                if (HasFlag(ItemFlags.Closable) && HasState(ItemState.Closed))
                {
                    Say(TheDesc.Capitalize() + " is closed.");
                }
                else
                {
                    var items = GetContents(ItemState.IsOn, false);
                    if (items.Count() == 0)
                    {
                        Say("You find nothing of interest on " + TheDesc + ".");
                    }
                    else
                    {
                        items.ForEach(itm => itm.SetState(ItemState.Found));
                        DescribeContainedLocation(ItemState.IsOn, "On " + TheDesc + " you find", false);
                    }
                }
                return true;
            }
            return base.OnSearchOn();
        }

        protected override bool OnLookIn()
        {
            return OnSearchIn();
        }

        protected override bool OnLookOn()
        {
            return OnSearchOn();
        }

        /// <summary>
        /// Allowed for under-containers, or for any container with AllowUnderContainer set; unlike
        /// the in and on searches there is no closed check. OnSearchUnder routes here.
        /// </summary>
        protected override bool OnLookUnder()
        {
            if (HasFlag(ItemFlags.UnderContainer) || HasFlag(ItemFlags.AllowUnderContainer))
            {
                var items = GetContents(ItemState.IsUnder, false);
                if (items.Count() == 0)
                {
                    Say("You find nothing of interest under " + TheDesc + ".");
                } else
                {
                    items.ForEach(itm => itm.SetState(ItemState.Found));
                    DescribeContainedLocation(ItemState.IsUnder, "Under " + TheDesc + " you see", false);
                }
                return true;
            }

            return base.OnLookUnder();
        }
        protected override bool OnSearchUnder()
        {
            return OnLookUnder();
        }

        /// <summary>
        /// Looking behind follows the same rule as looking under, using BehindContainer or
        /// AllowBehindContainer.
        /// </summary>
        protected override bool OnLookBehind()
        {
            if (HasFlag(ItemFlags.BehindContainer) || HasFlag(ItemFlags.AllowBehindContainer))
            {
                var items = GetContents(ItemState.IsBehind, false);
                if (items.Count() == 0)
                {
                    Say("You find nothing of interest behind " + TheDesc + ".");
                }
                else
                {
                    items.ForEach(itm => itm.SetState(ItemState.Found));
                    DescribeContainedLocation(ItemState.IsBehind, "Behind " + TheDesc + " you see", false);
                }
                return true;
            }

            return base.OnLookBehind();
        }

        protected override bool OnSearchBehind()
        {
            return OnLookBehind();
        }
    }
}
