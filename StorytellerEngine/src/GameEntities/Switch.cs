/*
 * A fixed, silent two-state item driven by the TurnedOn state. Turning it on or off changes the
 * state only when it differs, then prints the result and calls the AfterTurnedOn or AfterTurnedOff
 * hook. Flipping picks the opposite action, while use, push, pull and a plain turn only print
 * hints.
 */
using StorytellerEngine.Utils;

namespace StorytellerEngine.GameEntities
{
	public class Switch : Item
	{
		public Switch(string internalId) : base  (internalId)
		{
			Flags |= ItemFlags.Fixed | ItemFlags.Silent;
		}


		protected override bool OnUse()
		{
			Say($"To use {TheDesc} you will need to either {{yellow}}turn {TheDesc} on{{}} or {{yellow}}off{{}}"); 
			return true;
		}
		
		protected override bool OnFlip()
		{
			// Flip delegates to the turn handlers, so the hooks fire exactly as they do for
			// explicit turns.
			if(HasState(ItemState.TurnedOn))
				return OnTurnOff();
			
			return OnTurnOn();
		}
		
		protected override bool OnTurnOff()
		{
			if(HasState(ItemState.TurnedOn))
			{
				// The state changes before the hook runs, so AfterTurnedOff already sees the
				// switch off; a repeated command prints 'already off' and skips the hook.
				UnsetState(ItemState.TurnedOn);
				Say("You turn " + TheDesc + " off.");
				
				AfterTurnedOff();
			}
			else
				Say(TheDesc.Capitalize() + " " + IsOrAre + " already off!");
				
			return true;
		}
		
		protected override bool OnTurnOn()
		{ 
			if(!HasState(ItemState.TurnedOn))
			{
				SetState(ItemState.TurnedOn);
				Say("You turn " + TheDesc + " on.");
				
				AfterTurnedOn();
			}
			else
				Say(TheDesc.Capitalize() + " " + IsOrAre + " already on!");
				
			return true;
		}
		
		protected override bool OnPush()
		{
			Say(TheDesc.Capitalize() + " cannot be pushed. Try turning " + ItOrThem + " on or off.");
			return true;
		}
		
		protected override bool OnPull()
		{
			Say(TheDesc.Capitalize() + " cannot be pulled. Try turning " + ItOrThem + " on or off.");
			return true;
		}
		
		protected override bool OnTurn()
		{
			Say("Try turning " + TheDesc + " on or off.");
			return true;
		}
		
		
		/// <summary>
		/// Empty by default; they are called only on an actual state change, which Lightswitch uses
		/// to set room lighting.
		/// </summary>
		protected virtual void AfterTurnedOn() {}
		protected virtual void AfterTurnedOff() {}
	}
}
