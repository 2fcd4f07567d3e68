/*
 * A glass-lidded box that the open, close, lock, unlock and force verbs can never change. Each of
 * those handlers prints the welded-shut message and returns true to claim the command. The only
 * way in is breaking the lid with the magic rock from the yard. That clears the Closed and Locked
 * states, sets the global EmergencyBoxBroken flag and adds one point. The flag then adds an extra
 * description line and blocks any second break.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Dungeons.Items
{
    public class EmergencyBox : InContainer
    {
        public EmergencyBox(string internalId) : base(internalId)
        {
            // Adds the transparent, openable, lockable and enterable flags to the inherited ones
            // and starts the box closed, so the lid must be broken before the box stops counting
            // as closed.
            Flags = base.Flags | ItemFlags.Transparent | ItemFlags.Openable | ItemFlags.Lockable | ItemFlags.Enterable;
            SetState(ItemState.Closed);
        }

        /// <summary>
        /// Returning true marks the command as handled, so the base force behaviour does not run;
        /// the same holds for every handler below.
        /// </summary>
        protected override bool OnForce()
        {
            SayIsWeldedShut();
            return true;
        }

        protected override bool OnForceWith(Item indirectObject)
        {
            SayIsWeldedShut();
            return true;
        }

        protected override bool OnClose()
        {
            SayIsWeldedShut();
            return true;
        }

        protected override bool OnOpen()
        {
            SayIsWeldedShut();
            return true;
        }

        protected override bool OnLock()
        {
            SayIsWeldedShut();
            return true;
        }

        protected override bool OnLockWith(Item withObject)
        {
            SayIsWeldedShut();
            return true;
        }

        protected override bool OnUnlock()
        {
            SayIsWeldedShut();
            return true;
        }

        protected override bool OnUnlockWith(Item withObject)
        {
            SayIsWeldedShut();
            return true;
        }

        /// <summary>
        /// Breaking bare-handed never opens the box; only OnBreakWith with the right item changes
        /// its state.
        /// </summary>
        protected override bool OnBreak()
        {
            Say("Assuming this is an emergency, you will still need something to break the lid with.");
            return true;
        }

        public override void Describe(bool byVerb = false)
        {
            base.Describe(byVerb);
            if (GameState.HasGameFlag("EmergencyBoxBroken"))
                Say($"The glass lid of {TheDesc} is broken.");
        }

        protected override bool OnBreakWith(Item objectToUse)
        {
            // This check comes first, so once the lid is broken a second break with any item, the
            // rock included, only reports it and scores nothing more.
            if (GameState.HasGameFlag("EmergencyBoxBroken"))
            {
                Say($"The glass lid is already broken.");
                return true;
            }
            // The type test admits only the yard's magic rock; any other item prints the bounce
            // message and leaves state and score unchanged.
            if (objectToUse is Yard.Items.MagicRock)
            {
                Say($"You hit the glass lid with {objectToUse.TheDesc} and it immediately breaks.");
                // Both states are cleared, so afterwards the box counts as neither closed nor
                // locked.
                UnsetState(ItemState.Closed);
                UnsetState(ItemState.Locked);
                GameState.SetGameFlag("EmergencyBoxBroken");
                GameState.AddScore(1);
            }
            else
            {
                Say($"{objectToUse.TheDesc.Capitalize()} just bounces off the lid. Probably magical glass.");
            }
            return true;
        }

        private void SayIsWeldedShut()
        {
            Say($"{TheDesc.Capitalize()} is welded shut and cannot be opened or closed.");
        }


    }
}
