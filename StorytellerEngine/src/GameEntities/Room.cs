/*
 * The base location. It holds exits keyed by direction and decides whether a direction can be
 * taken. ActorEnters and ActorLeaves move actors into and out of the room's contents and then
 * announce what the player sees. Describe prints the title, then the long text according to
 * RoomDescriptionMode and the visit state, then items, container contents, actors and optionally
 * exits. Each step is a virtual hook that subclasses such as DarkRoom override. A player's first
 * entry can also grant an achievement and set a game flag.
 */
using System.Collections.Generic;
using System.Linq;
using StorytellerEngine.Events;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities
{
	public class Room : ReachabilityZone
	{
		/// <summary>
		/// Read from the 'achievement' property and requested on the player's first entry when not
		/// blank.
		/// </summary>
		public string AchievementForEntering { get; set; }
		/// <summary>
		/// Read from the 'setFlag' property and set as a game flag on the player's first entry when
		/// not blank.
		/// </summary>
		public string SetFlagWhenEntering { get; set; }
		
		/// <summary>
		/// Maps each direction to at most one exit; it is filled in CreateFromDescription.
		/// </summary>
		public Dictionary<RoomDirections, RoomExit> Exits { get; } = new Dictionary<RoomDirections, RoomExit>();
		
		
		
		public Room(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Fixed;
		}
		
		
		[System.Diagnostics.DebuggerDisplay("{DestinationId}")]
		public struct RoomExit
		{
			public string DestinationId { get; }
			public ExitFlags Flags { get; }
			
			public RoomExit(string destinationInternalId)
			{
				DestinationId = destinationInternalId;
				Flags         = ExitFlags.None;
			}
			
			public RoomExit(string destinationInternalId, ExitFlags flags)
			{
				DestinationId = destinationInternalId;
				Flags         = flags;
			}
			
			
			public bool IsSecret    => (Flags & ExitFlags.Secret)    == ExitFlags.Secret;
			public bool IsSilent    => (Flags & ExitFlags.Silent)    == ExitFlags.Silent;
			public bool IsSecondary => (Flags & ExitFlags.Secondary) == ExitFlags.Secondary;
			/// <summary>
			/// The inverse of NoEntry: such an exit blocks CanLeave and is left out of
			/// DescribeExits.
			/// </summary>
			public bool CanEnter    => (Flags & ExitFlags.NoEntry)   != ExitFlags.NoEntry;
		}
		
		
		
		protected internal override void CreateFromDescription(GameEntityDescription desc)
		{
			base.CreateFromDescription(desc);
			
			if(desc.Exits != null)
				foreach(var kvp in desc.Exits)
					Exits.Add(kvp.Key, new RoomExit(kvp.Value.DestinationId, kvp.Value.Flags));
			
			AchievementForEntering = desc.GetProperty("achievement");
			SetFlagWhenEntering    = desc.GetProperty("setFlag");
		}
		
		
		public virtual bool CanEnter() => true;
		
		
		public virtual bool CanLeave(RoomDirections exitDirection)
		{
			// A missing direction and a NoEntry exit both return false.
			if(Exits.ContainsKey(exitDirection))
				return Exits[exitDirection].CanEnter;
			
			return false;
		}
		
		
		public virtual void ExplainWhyCannotLeave(RoomDirections direction) => Say(GameMessages.YouCannotGoThatWay);
		
		
		public virtual string GetDestinationId(RoomDirections dir)
		{
			// Returns null rather than throwing for a direction with no exit.
			if(!Exits.ContainsKey(dir))
				return null;
			
			return Exits[dir].DestinationId;
		}
		
		
		public virtual void ActorEnters(Actor actor, RoomDirections entryDirection)
		{
			// Contents are updated first, so the actor is already present when ActorEntering runs.
			AddContent(actor);
			ActorEntering(actor, entryDirection);
		}
		
		
		public virtual void ActorLeaves(Actor actor, RoomDirections exitDirection)
		{
			// The actor is removed before ActorLeaving announces the departure.
			RemoveContent(actor);
			ActorLeaving(actor, exitDirection);
		}
		
		
		protected virtual void ActorEntering(Actor actor, RoomDirections entryDirection)
		{
			var player = GameState.Player;
			
			if(player?.Location == this && actor != player)
			{
				// Someone has entered this area, but player sees no announcement if
				// they visit an new area and the newcomer happens to be there:
				
				string arrivalDir = "";
				string appearsFrom = "enters from"; // say(player, "<actor> appears from <xxxx>" or "<actor> enters from <xxx>"
				
				// entryDirection is the direction of travel, so arriving by Up reads 'from below'.
				// For compass directions the inverse is printed; for example, travel north prints
				// 'enters from the south'.
				if(entryDirection == RoomDirections.Up)
					arrivalDir = "below";
				else if(entryDirection == RoomDirections.Down)
					arrivalDir = "above";
				else if(entryDirection == RoomDirections.Out)
					arrivalDir = "inside";
				else if(entryDirection == RoomDirections.In)
					arrivalDir = "outside";
				else if(entryDirection == RoomDirections.None)
				{
					// None marks an arrival with no direction, which is worded as appearing out of
					// nowhere.
					appearsFrom = "appears";
					arrivalDir  = "out of nowhere";
				}
				else
					arrivalDir = "the " + GameState.InvertDirection(entryDirection).ToString().ToLower();
				
				Say($"{actor.TheDesc.Capitalize()} {appearsFrom} {arrivalDir}.");
			}
			else if(actor == player && !HasItemFlag(nameof(ItemState.Visited)))
			{
				// First time visiting this room:
				SetItemFlag(nameof(ItemState.Visited));
				
				// Reached only on the player's first entry, recorded by the item flag above; blank
				// achievement or flag ids are skipped.
				if(!string.IsNullOrWhiteSpace(AchievementForEntering))
					GameState.Achieve(AchievementForEntering, nameof(ActorEntering));
				
				if(!string.IsNullOrWhiteSpace(SetFlagWhenEntering))
					GameState.SetGameFlag(SetFlagWhenEntering);
			}
		}
		
		
		protected virtual void ActorLeaving(Actor actor, RoomDirections exitDirection)
		{
			var player = GameState.Player;
			
			// Departures are announced only to a player still in this room, and never for
			// directionless (None) exits.
			if(player?.Location == this && actor != player && exitDirection != RoomDirections.None)
			{
				string whereToWent = exitDirection.ToString().ToLower() ?? "";
				
				Say(actor.TheDesc.Capitalize() + " leaves the room and goes " + whereToWent + ".");
			}
		}
		
		
		// Allow to override this in subclasses:
		protected virtual bool HasVisitedBefore
		{
			get
			{
				// The getter has a side effect: the first read sets Visited and returns false, and
				// every later read returns true.
				if(!HasState(ItemState.Visited))
				{
					SetState(ItemState.Visited);
					return false;
				}
				
				return true;
			}
		}
		
		
		public override void Describe(bool descriptionRequestedByVerb = false)
		{
			GameContext.Instance.Engine.Say("#" + GetShortDescription());
			
			bool forceLongDescription = true;
			
			// Read once, before any mode check, so every Describe marks the room visited even in
			// modes that ignore the result.
			bool hasVisitedBefore = HasVisitedBefore;
			
			// A verb request or AlwaysLong gives long text; AlwaysShort gives short; FirstLong
			// gives short only on a repeat. For example, a second FirstLong visit has
			// hasVisitedBefore true, so forceLongDescription becomes false.
			if(descriptionRequestedByVerb || GameState.RoomDescriptionMode == RoomDescriptionMode.AlwaysLong)
				forceLongDescription = true;
			else if(GameState.RoomDescriptionMode == RoomDescriptionMode.AlwaysShort)
				forceLongDescription = false; // this may cause the description to not event appear, but that is the player's choice to be so terse
			else if(GameState.RoomDescriptionMode == RoomDescriptionMode.FirstLong && hasVisitedBefore)
				forceLongDescription = false;
			
			if(forceLongDescription)
			{
				DescribeRoom();
			}
			else if(GameState.RoomDescriptionMode == RoomDescriptionMode.FirstLong && !forceLongDescription)
			{
				// Wrapped in GameState.Once under one fixed key that all rooms share.
				GameState.Once("ShortRoomDescriptionExplained", () =>
				{
					Say("{cyan}You have already been in this room, so I will skip describing it again. Type\r\n" +
						"\t\t\t\t\t\t{yellow}look{cyan} and I will show you the long description again. \r\n\r\n" +
						"\t\t\t\t\t\t{cyan}Use the following commands to set your preference:\r\n" +
						"\t\t\t\t\t\t{yellow}set verbose{cyan} or {yellow}set terse{cyan} or {yellow}set brief{cyan}.\r\n\r\n" +
						"\t\t\t\t\t\tRead {yellow}help look{cyan} for more info and\r\n" +
						"\t\t\t\t\t\t\t\tremember the {yellow}exits{cyan} command as well{}.");
				});
			}

			// Items, containers and actors are listed in every mode; forceLongDescription is only
			// passed on as shouldAlsoDescribeIfEmpty.
			DescribeItems();
			DescribeContainers(forceLongDescription);
			DescribeActors();
			
			// In other exit modes, exits are listed only when DescribeExits is called directly.
			if(GameState.ExitDescriptionMode == ExitDescriptionMode.AlwaysShown)
				DescribeExits();
		}
		
		
		protected virtual void DescribeRoom() => GameContext.Instance.Engine.Say(LongDescription);
		
		
		
		protected virtual void DescribeActors()
		{
			//                              notplayer, !silent
			var actors = Contents.Where(c => c is Actor && !(c is PlayerActor) && !c.HasFlag(ItemFlags.Silent)).Cast<Actor>().ToArray();
			
			// Lists non-player, non-silent actors. For example, three actors A, B, C give 'A, B
			// and C are here.'
			if(actors.Length == 1)
				GameContext.Instance.Engine.Say(actors[0].TheDesc.Capitalize() + " is here.");
			else if(actors.Length > 1)
			{
				var andText = string.Join(", ", actors.Take(actors.Length - 1).Select(a => a.TheDesc));
				GameContext.Instance.Engine.Say(andText.Capitalize() + " and " + actors[actors.Length - 1].TheDesc + " are here.");
			}
			
			// Sleeping and dead states are reported on separate lines after the list.
			foreach(var actor in actors.Where(a => a.IsSleeping))
				GameContext.Instance.Engine.Say(actor.TheDesc.Capitalize() + " seems to be sleeping.");
			
			foreach(var actor in actors.Where(a => a.IsDead))
				GameContext.Instance.Engine.Say(actor.TheDesc.Capitalize() + " seems to be dead.");
		}
		
		
		
		protected virtual void DescribeItems()
		{
			//                           !isactor, !silent || Found (override for showing tiny items)
			var items = Contents.Where(c => !(c is Actor) && (!c.HasFlag(ItemFlags.Silent) || c.HasState(ItemState.Found))).ToArray();
			
			// Silent items appear only once their Found state is set. For example, two items X and
			// Y give 'You see X and Y here.'
			if(items.Length == 1)
			{
				GameContext.Instance.Engine.Say("You see " + items[0].ADesc + " here.");
			}
			else if(items.Length > 1)
			{
				var andText = string.Join(", ", items.Take(items.Length - 1).Select(a => a.ADesc));
				GameContext.Instance.Engine.Say($"You see {andText} and {items[items.Length-1].ADesc} here.");
			}
		}
		
		
		protected virtual void DescribeContainers(bool shouldAlsoDescribeIfEmpty)
		{
			// Only non-actor containers that announce contents, are not SilentContainer and whose
			// contents can be seen are described.
			var containers = Contents.OfType<Container>().Where(c => !(c is Actor) && c.HasFlag(ItemFlags.AnnounceContents) && !c.HasFlag(ItemFlags.SilentContainer) && c.CanSeeContent()).ToArray();
			
			foreach(var c in containers)
				c.DescribeContents(shouldAlsoDescribeIfEmpty);
		}
		
		
		internal void DescribeExits()
		{
			// Secret, silent, secondary and NoEntry exits are dropped before FilterVisibleExits
			// applies subclass rules; the names are then sorted alphabetically.
			var exits  = Exits.Where(x => !x.Value.IsSecret && !x.Value.IsSilent && !x.Value.IsSecondary && x.Value.CanEnter).Where(FilterVisibleExits);
			var exitNames = exits.Select(x => x.Key.ToString().ToLower()).OrderBy(x => x).ToArray();
			// Take with a negative count yields nothing, so this is safe when there are no exits;
			// andText is only used for three or more exits.
			var andText = string.Join(", ", exitNames.Take(exitNames.Length - 1).Select(x => "{yellow}" + x + "{}"));
				 
			// For example, the exits east, north and west give 'You see several exits; east, north
			// and west.' with each name coloured.
			if(exitNames.Length == 0)
				Say("As worrysome as that sounds, you do not seem to be able to locate any exits from here.");
			else if(exitNames.Length == 1)
				Say("The only exit you see is {yellow}" + exitNames[0] + "{}.");
			else if(exitNames.Length == 2)
				Say($"You see two exits, {{yellow}}{exitNames[0]}{{}} and {{yellow}}{exitNames[1]}{{}}.");
			else if(exitNames.Length > 2)
				Say($"You see several exits; {andText} and {{yellow}}{exitNames[exitNames.Length-1]}{{}}.");
		}
		
		
		/// <summary>
		/// The base rule keeps every exit; DarkRoom narrows it in darkness.
		/// </summary>
		protected virtual bool FilterVisibleExits(KeyValuePair<RoomDirections, RoomExit> exit) => true;
		
		
		protected override void SayFixedItem(string defaultFixed = null) => Say($"Now you are just being ridiculous. {TheDesc.Capitalize()} cannot be hauled around!?");


		internal RoomDirections GetDirectionFor(Room room)
		{
			// Returns the key of the first exit, in dictionary order, that leads to room, or None;
			// room is dereferenced, so it must not be null.
			return Exits.Any(kvp => kvp.Value.DestinationId == room.InternalId) ? Exits.First(kvp => kvp.Value.DestinationId == room.InternalId).Key : RoomDirections.None;
		}
	}
}
