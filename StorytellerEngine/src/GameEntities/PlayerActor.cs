/*
 * The player's actor turns parsed commands into actions. HandleCommand checks the verb in a fixed
 * order, dispatches to virtual On* handlers, and passes anything it does not match to the base
 * Actor. Movement verbs, given alone or after "go", map to room directions and go through Move,
 * which consults the game's leave hook, the room's exit rules and the destination before entering.
 * Entering a room or changing sub-location updates the window title. Actions the player aims at
 * itself, such as kicking or talking, get fixed replies.
 */
using StorytellerEngine.Events;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Parser;
using StorytellerEngine.Parser.Dictionary;
using StorytellerEngine.Utils;
using static StorytellerEngine.Parser.Dictionary.Verbs;

namespace StorytellerEngine.GameEntities;

[SerializeData(SaveMethod.None)]
public class PlayerActor : Actor
{

	public PlayerActor() : base("__Player__")
	{
		this.ShortDescription = "player";
		this.LongDescription = "Just yourself.";
	}

	public override bool HandleCommand(CommandContext ctx)
	{
		// Only a bare "look" or "examine", with no object and no preposition, describes the room;
		// with an object, these verbs fall through to the base handling.
		if (ctx.Verb == Verbs.Look)
		{
			if (ctx.Preposition.HasValue == false && ctx.Object == null)
				return OnLook();
		}

		if (ctx.Verb == Verbs.Examine)
		{
			if (ctx.Preposition.HasValue == false && ctx.Object == null)
				return OnLook();
		}

		if (IsMovementVerb(ctx.Verb))
		{
			return HandleMovement(ctx.Verb);
		}

		// "cast" with no object casts into the air, and with an indirect object it casts on that
		// item. "cast" with a direct object is left to the base handler.
		if (ctx.Verb == Verbs.Cast && ctx.Object == null && ctx.IndirectObject == null)
		{
			OnCast(ctx.Argument);
			return true;
		}

		if (ctx.Verb == Verbs.Cast && ctx.Object == null && ctx.IndirectObject != null)
		{
			OnCast(ctx.Argument, ctx.IndirectObject);
			return true;
		}

		if (ctx.Verb == Verbs.Exits)
		{
			OnExits();
			return true;
		}

		// An InvalidWord parameter means "go" was typed alone, so "go" asks for a direction while
		// "go north" moves.
		if (ctx.Verb == Verbs.Go && ctx.VerbParameter == ParserDictionary.InvalidWord)
		{
			return OnGo();
		}

		if (ctx.Verb == Verbs.Go && IsMovementVerb(ctx.VerbParameter))
		{
			return HandleMovement(ctx.VerbParameter);
		}

		if (ctx.Verb == Verbs.Stand)
		{
			// Both "stand" and "stand up" are handled; any other parameter falls through.
			if (ctx.VerbParameter == Verbs.Up || ctx.VerbParameter == ParserDictionary.InvalidWord)
				return OnStand();
		}

		if (ctx.Verb == Verbs.Inventory)
		{
			OnInventory();
			return true;
		}

		if (ctx.IsVerb(Verbs.Sit))
		{
			return OnSit();
		}

		if (ctx.IsVerb(Verbs.Spells))
		{
			return OnSpells();
		}

		if (ctx.Verb == Verbs.Take)
		{
			// Only "take all" and "take everything" are handled here; "take lamp" goes to the base
			// handler.
			if (ctx.VerbParameter == HelperWords.All || ctx.VerbParameter == HelperWords.Everything)
			{
				OnTakeAll();
				return true;
			}
		}

		if (ctx.Verb == Verbs.Wait)
		{
			OnWait();
			return true;
		}

		return base.HandleCommand(ctx);
	}

	protected override bool OnKick()
	{
		Say("Kicking yourself rarely achieves anything.");
		return true;
	}

	protected override bool OnAttack()
	{
		return OnKick();
	}

	protected override bool OnTalkTo()
	{
		Say("Talking to yourself has always calmed you down, and it does the trick now as well.");
		return true;
	}

	protected override bool OnTalkWith()
	{
		return OnTalkTo();
	}

	protected override bool OnPet()
	{
		Say("You pet your greasy hair.");
		return true;
	}

	protected virtual bool OnCast(string spellname)
	{
		Say("You wave your hands and say mumble-jumble words, but nothing happens.");
		return true;
	}

	protected virtual bool OnCast(string spellname, Item castedOn)
	{
		Say("You wave your hands and say mumble-jumble words, but nothing happens. No change to " + castedOn.TheDesc + ".");
		return true;
	}

	protected virtual bool OnStand()
	{
		// Being directly in the room (Container == Location) means already standing. Otherwise the
		// player is put back into the room from whatever it sat or lay on, and the title is
		// refreshed.
		if (Container == Location)
		{
			Say("You are already standing.");
		}
		else
		{
			Location.AddContent(this, null, true);
			UnsetState(ItemState.Sitting | ItemState.Lying);
			Say("You stand up.");
			AfterChangeSubLocation();
		}

		return true;
	}

	protected virtual bool OnSit()
	{
		Say("What do you want to sit onto?");
		return true;
	}

	protected virtual bool OnGo()
	{
		Say("Please also tell me which way would you like to proceed?");
		return true;
	}

	/// <summary>
	/// Twelve verbs count as movement: the eight compass points plus in, out, up and down.
	/// </summary>
	private bool IsMovementVerb(int verb)
	{
		return new[]
		{
			Verbs.North, Verbs.Northeast, Verbs.East, Verbs.Southeast,
			Verbs.South, Verbs.Southwest, Verbs.West, Verbs.Northwest,
			Verbs.In, Verbs.Out, Verbs.Up, Verbs.Down
		}.Contains(verb);
	}

	private bool HandleMovement(int verb)
	{
		if (verb == Verbs.North) { Move(RoomDirections.North); return true; }
		if (verb == Verbs.Northeast) { Move(RoomDirections.NorthEast); return true; }
		if (verb == Verbs.East) { Move(RoomDirections.East); return true; }
		if (verb == Verbs.Southeast) { Move(RoomDirections.SouthEast); return true; }
		if (verb == Verbs.South) { Move(RoomDirections.South); return true; }
		if (verb == Verbs.Southwest) { Move(RoomDirections.SouthWest); return true; }
		if (verb == Verbs.West) { Move(RoomDirections.West); return true; }
		if (verb == Verbs.Northwest) { Move(RoomDirections.NorthWest); return true; }
		if (verb == Verbs.Up) { Move(RoomDirections.Up); return true; }
		if (verb == Verbs.Down) { Move(RoomDirections.Down); return true; }
		if (verb == Verbs.In) { Move(RoomDirections.In); return true; }
		if (verb == Verbs.Out) { Move(RoomDirections.Out); return true; }

		// Reached only for a verb outside the twelve; both callers check IsMovementVerb first.
		return false;
	}

	public void MakePlayerMove(RoomDirections direction)
	{
		Move(direction);
	}

	protected virtual void Move(RoomDirections direction)
	{
		// Moving is allowed only when the player is directly in the room; while inside a
		// sub-container, the player is told to stand up first.
		if (Container == Location)
		{
			// The game-wide hook runs first and can cancel silently. The room's own exit rules run
			// next and explain any refusal.
			if(GameContext.Instance.Game.OnBeforeLeave(Location!, direction) == false) 
				return;

			if (Location.CanLeave(direction) == false)
			{
				Location.ExplainWhyCannotLeave(direction);
				return;
			}

			// If no room is found for the direction's destination id, the standard "cannot go that
			// way" message is shown.
			Room? room = GameContext.Instance.GameState.Find<Room>(Location.GetDestinationId(direction));
			if (room == null)
			{
				GameContext.Instance.Engine.Say(GameMessages.YouCannotGoThatWay);
				return;
			}

			if (room.CanEnter() == false)
			{
				return;
			}

			EnterNewLocation(room, direction);
		}
		else if(Container != Location)
		{
			Say("You are "+ Container.ContainedDescription+", stand up first.");
			return;
		}
	}

	public override void EnterNewLocation(Room room, RoomDirections direction = RoomDirections.None, bool force = false)
	{
		// Nothing is described if the game has stopped or if the player is not in the target room
		// after the base call.
		base.EnterNewLocation(room, direction);

		if(GameContext.Instance.Engine.IsGameRunning == false)
			return;

		if (Location == room)
		{
			GameContext.Instance.Engine.SetTitle(room.ShortDescription);
			room.Describe(force);
		}
	}

	public void AfterChangeSubLocation()
	{
		// The title is the room name alone, or the room name followed by ", " and the container's
		// ContainedDescription when the player is inside something.
		if (Location == Container)
		{
			GameContext.Instance.Engine.SetTitle(Location.ShortDescription);
		}
		else
		{
			GameContext.Instance.Engine.SetTitle(Location.ShortDescription + ", " + Container.ContainedDescription);
		}
	}

	protected virtual void OnExits()
	{
		if (Location != null)
		{
			Location.DescribeExits();
			return;
		}

		Say("You don't see any exits from here.");
	}

	protected virtual void OnWait()
	{
		Say("Time passes.");
	}

	protected virtual void OnInventory()
	{
		// Silent items and ability items are left out of the list. If nothing remains, the player
		// is told they carry nothing.
		var items = Contents?.Where(item => !item.HasFlag(ItemFlags.Silent) && item.HasFlag(ItemFlags.Ability) == false ).ToList();
		if (items?.Count > 0)
		{
			GameContext.Instance.Engine.Say("You are carrying:");
			foreach (var item in items)
			{
				if (item is Wearable wear && IsWorn(wear))
				{
					GameContext.Instance.Engine.Say("- " + item.ADesc + " (worn)");
				}
				else
				{
					GameContext.Instance.Engine.Say("- " + item.ADesc);
				}
			}
		}
		else
		{
			GameContext.Instance.Engine.Say("You are not carrying anything.");
		}
	}

	protected virtual bool OnLook()
	{
		Location.Describe(true);
		return true;
	}


	/// <summary>
	/// Items the player holds are always reachable; everything else follows the Actor rules.
	/// </summary>
	public override bool CanReachContent(Item item)
	{
		if (Contains(item))
			return true;

		return base.CanReachContent(item);
	}

	protected virtual bool OnTakeAll()
	{
		List<Item> possibleItems = new List<Item>();

		// Walks the room tree depth first and collects visible, reachable items that are neither
		// fixed nor actors. It still descends into fixed containers, so their loose contents can
		// be taken, but never into actors. The player itself is skipped, which also leaves its
		// inventory out.
		void FindPossibleContents(Container container)
		{
			if(container.Contents == null)
				return;

			foreach (Item item in container.Contents)
			{
				if(item == this) continue;
				if (item.HasFlag(ItemFlags.Fixed) == false
				    && item is not Actor
				    && container.CanReachContent(item))
				{
					if(container.CanSeeContent(item))
						possibleItems.Add(item);
				}

				if (item is Container subContainer && item is not Actor)
				{
					// Recurse down into the container
					FindPossibleContents(subContainer);
				}
			}
		}

		FindPossibleContents(Location);

		if (possibleItems.Count == 0)
		{
			Say("You do not see anything you could take.");
			return true;
		}

		// Items are collected first and taken afterwards, so the containers' Contents are not
		// changed while they are being enumerated.
		foreach (var item in possibleItems)
		{
			item.ActorTakesItem(this);
		}

		return true;
	}


	protected virtual bool OnSpells()
	{
		// Only Spell items in the player's Contents are listed; null contents are treated like no
		// spells.
		var spells = Contents?.OfType<Spell>().ToArray();
		if (spells == null || spells.Length == 0)
		{
			Say("You know nothing about spells.");
		}
		else
		{
			Say("You know the following spells:");

			foreach (var spell in spells)
			{
				Say(" - " + spell.AbilityInListDescription);
			}
		}

		return true;
	}
}
