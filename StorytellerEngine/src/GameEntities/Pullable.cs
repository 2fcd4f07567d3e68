/*
 * A fixed, silent item with two positions tracked by the Pulled state. Pulling sets the state and
 * pushing clears it. Each overridable After hook runs only when the position actually changes.
 */
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities;

public class Pullable : Item
{
	public Pullable(string internalId) : base(internalId)
	{
		Flags |= ItemFlags.Fixed | ItemFlags.Silent;
	}

	protected override bool OnUse()
	{
		Say($"To use {TheDesc} you will need to either {{yellow}}pull {TheDesc}{{}} or {{yellow}}push {TheDesc}{{}}");

		return true;
	}

	protected override bool OnPull()
	{
		// Pulling while already pulled only reports that, so AfterPulled runs once per change.
		if (HasState(ItemState.Pulled) == false)
		{
			SetState(ItemState.Pulled);
			Say("You pull " + TheDesc + ".");
			AfterPulled();
		}
		else
		{
			Say(TheDesc.Capitalize() + " " + IsOrAre + " already pulled!");
		}

		return true;
	}
	
	protected override bool OnPush()
	{
		if (HasState(ItemState.Pulled))
		{
			UnsetState(ItemState.Pulled);
			Say("You push " + TheDesc + ".");
			AfterPushed();
		}
		else
		{
			Say(TheDesc.Capitalize() + " " + IsOrAre + " already pushed back into place!");
		}

		return true;
	}
	
	protected virtual void AfterPulled() { }
	protected virtual void AfterPushed() { }
}
