/*
 * A fixed keypad prop that starts locked and unlocks when the matching code is entered, and can
 * unlock a target item as well. Its code, target id and score come from the entity description.
 * Entering "into" and entering "on" take the same path. The success, wrong-code and
 * already-unlocked messages are virtual hooks that subclasses can replace.
 */
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities;

public class Keypad : Prop
{
	public string? Code { get; set; }
	public string? UnlockTarget { get; set; }
	public int ScoreForUnlocking { get; set; }

	public Keypad(string internalId) : base(internalId)
	{
		Flags |= ItemFlags.Lockable;
		State |= ItemState.Locked;
	}

	protected internal override void CreateFromDescription(GameEntityDescription desc)
	{
		base.CreateFromDescription(desc);
		Code = desc.GetProperty("code");
		ScoreForUnlocking = desc.GetIntProperty("unlockscore");
		UnlockTarget = desc.GetProperty("target");
	}


	protected override bool OnUse()
	{
		Say($"To use {TheDesc} You might want to try and enter a code using {{yellow}}enter [code] on {TheDesc}{{}} \r\n\t\t\t\t\twhere [code] is the code to enter.");

		return base.OnUse();
	}

	protected override bool OnEnterInto(string? whatIsEntered)
	{
		return OnEnterOn(whatIsEntered);
	}

	protected override bool OnEnterOn(string? whatIsEntered)
	{
		if (HasState(ItemState.Locked))
		{
			// The comparison is exact and case-sensitive; "1234 " does not match "1234".
			if (Code == whatIsEntered)
			{
				UnsetState(ItemState.Locked);
				if (string.IsNullOrEmpty(UnlockTarget) == false)
				{
					Item? target = this.GameState.Find<Item>(UnlockTarget);
					// The target is unlocked only if it is found and is Lockable; otherwise only
					// the keypad itself unlocks.
					if (target != null && target.HasFlag(ItemFlags.Lockable))
					{
						target.UnsetState(ItemState.Locked);
					}
				}

				UnlockedWithCode();
				// The Unlocked item flag ensures the score is added only on the first successful
				// unlock.
				if (ScoreForUnlocking > 0 && HasItemFlag("Unlocked") == false)
				{
					SetItemFlag("Unlocked");
					this.GameState.AddScore(ScoreForUnlocking);
				}

				return true;
			}

			EnteredWrongCode(whatIsEntered!);
			return true;
		}

		EnteredCodeWhenAlreadyUnlocked();
		return true;
	}

	protected virtual void EnteredCodeWhenAlreadyUnlocked()
	{
		Say(TheDesc.Capitalize() + " does not react to you pushing the buttons on it.");
	}

	protected virtual void EnteredWrongCode(string whatIsEntered)
	{
		Say($"You enter {whatIsEntered} on {TheDesc}, it makes a long beep and a red led flashes. Wrong code maybe?");
	}

	protected virtual void UnlockedWithCode()
	{
		Say(TheDesc.Capitalize() + " makes a chirping sound and a green led flashes.");
	}
}
