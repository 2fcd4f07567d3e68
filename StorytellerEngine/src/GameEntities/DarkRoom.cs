/*
 * An inside room flagged Dark whose behaviour depends on its LightsOn state. With the lights on,
 * every override defers to the base Room. With them off, it prints DarkDescription in place of the
 * room text and hides actors, items and containers. It also permits only the way back out, and
 * shows content only if it is flagged VisibleInDarkness. LastEnteredDirection is recorded on each
 * entry, and is saved and restored so that this retreat path survives a reload.
 */
using System;
using System.Collections.Generic;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities
{
	public class DarkRoom : InsideRoom
	{
		public string DarkDescription { get; set; }
		public RoomDirections LastEnteredDirection { get; set; }
		
		
		public DarkRoom(string internalId) : base(internalId)
		{
			Flags |= ItemFlags.Dark;
		}


		protected internal override void CreateFromDescription(GameEntityDescription desc)
		{
			base.CreateFromDescription(desc);
			// Falls back to a generic darkness message when the description gives no 'darkdesc'.
			DarkDescription = desc.GetProperty("darkdesc", "It is dark and you cannot see.");
		}
		
		
		protected override void SaveItem(GameObjectData saveState)
		{
			base.SaveItem(saveState);
			saveState.ObjectState[nameof(LastEnteredDirection)] = LastEnteredDirection;
		}

		protected override void RestoreItem(GameState game, GameObjectData savedData)
		{
			base.RestoreItem(game, savedData);
			// The saved object is passed through Convert.ToInt32 before the enum cast, because a
			// direct unboxing cast needs the exact boxed type.
			LastEnteredDirection = (RoomDirections)Convert.ToInt32(savedData.ObjectState[nameof(LastEnteredDirection)]);
		}

		
		protected override bool HasVisitedBefore
		{
			get
			{
				// In darkness this returns false without calling the base getter, which is what
				// sets Visited, so the room still counts as unvisited once it is lit.
				if(!HasState(ItemState.LightsOn))
					return false;
				
				return base.HasVisitedBefore;
			}
		}
		
		
		protected override void DescribeRoom()
		{
			// Dark: only DarkDescription is printed; the describe overrides below likewise print
			// nothing.
			if(HasState(ItemState.LightsOn))
				base.DescribeRoom();
			else
				GameContext.Instance.Engine.Say(DarkDescription);
		}


		protected override void DescribeActors()
		{
			if(HasState(ItemState.LightsOn))
				base.DescribeActors();
		}
		
		protected override void DescribeItems()
		{
			if(HasState(ItemState.LightsOn))
				base.DescribeItems();
		}
		
		protected override void DescribeContainers(bool shouldAlsoDescribeIfEmpty)
		{
			if(HasState(ItemState.LightsOn))
				base.DescribeContainers(shouldAlsoDescribeIfEmpty);
		}
		
		protected override void ActorEntering(Actor actor, RoomDirections entryDirection)
		{
			base.ActorEntering(actor, entryDirection);
			// Stored after the base runs; in darkness its inverse is the only allowed exit.
			LastEnteredDirection = entryDirection;
		}
		
		public override bool CanLeave(RoomDirections exitDirection)
		{
			if(HasState(ItemState.LightsOn))
				return base.CanLeave(exitDirection);
			
			// entryDirection is the direction of travel, so an actor who came in moving north may
			// leave in darkness only by the inverted direction, back south.
			return exitDirection == GameState.InvertDirection(LastEnteredDirection);
		}

		protected override bool FilterVisibleExits(KeyValuePair<RoomDirections, RoomExit> exit)
		{
			if(HasState(ItemState.LightsOn))
				return base.FilterVisibleExits(exit);

			// Applies the same rule as CanLeave, so the exit listing in darkness shows only the
			// way back.
			return exit.Key == GameState.InvertDirection(LastEnteredDirection);
		}

		
		
		public override void ExplainWhyCannotLeave(RoomDirections direction)
		{
			if(!HasState(ItemState.LightsOn))
				Say("It's too dark to see, better not move around and risk injury.");
			else
				base.ExplainWhyCannotLeave(direction);
		}
		
		
		public override bool CanSeeContent(Item item)
		{
			bool baseCanSee = base.CanSeeContent(item);
			
			// Lights on, or already hidden by the base, keeps the base answer; only visible
			// content is then checked for VisibleInDarkness.
			if(HasState(ItemState.LightsOn) || !baseCanSee)
				return baseCanSee;
			
			// Always visible in darkness
			if(item.HasFlag(ItemFlags.VisibleInDarkness))
				return true;
			
			return false;
		}
	}
}
