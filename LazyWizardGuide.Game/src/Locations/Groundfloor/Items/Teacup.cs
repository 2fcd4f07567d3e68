/*
 * A teacup whose handling depends on where it stands. While it is on KitchenTableOne, pushing,
 * pulling, drinking and removing its contents are blocked with a gnome reprimand and flags
 * recording the offence. Anywhere else it can be drunk, which drops any honey into the player's
 * room and removes the cup from the game. Picking it up while TeaOrdered is set swaps that flag
 * for Completed_Tea.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items
{
    public class Teacup : ComplexItem
    {
        public Teacup(string internalId) : base(internalId)
        {
        }

        protected override bool OnPush()
        {
            // IsTouchingAllowed both tests and speaks, so a blocked push prints the gnome's line
            // and returns true to stop the base push.
            if (!IsTouchingAllowed())
                return true;
            return base.OnPush();
        }

        protected override bool OnPull()
        {
            if (!IsTouchingAllowed())
                return true;
            return base.OnPull();
        }

        /// <summary>
        /// Using the cup is treated as drinking it.
        /// </summary>
        protected override bool OnUse()
        {
            return OnDrink();
        }

        private bool IsTouchingAllowed()
        {
            // The table is matched by internal id, and any other container allows touching. Both
            // flags are set on every blocked attempt, not only the first.
            if (Container.InternalId == "KitchenTableOne")
            {
                var gnome = GameState.Find<KitchenGnome>();
                gnome.SayAsActor("Students have no need to touch teacups! Those are for teachers only!");
                GameState.SetGameFlag("KitchenTeacup");
                GameState.SetGameFlag("KitchenTouching");
                return false;
            }

            return true;
        }

        public override void ExplainWhyCannotAdd(Item item)
        {
            // When touching is blocked, the gnome's reprimand from IsTouchingAllowed is the only
            // message, so the tea line is skipped.
            if (IsTouchingAllowed())
                Say("No need to alter the tea, nothing like a good earl grey!");
        }

        public override bool CanRemoveContent(Item item)
        {
            // Contents stay in the cup while it is on the kitchen table; elsewhere the base rule
            // decides.
            if (Container.InternalId == "KitchenTableOne")
            {
                return false;
            }
            return base.CanRemoveContent(item);
        }

        /// <summary>
        /// Honey gets its own line and the KitchenHoney flag; any other item sets KitchenTouching.
        /// </summary>
        public override void ExplainWhyCannotRemove(Item item)
        {
            var gnome = GameState.Find<KitchenGnome>();
            if (item.InternalId == "Honey")
            {
                gnome.SayAsActor("Hands off the honey!!");
                GameState.SetGameFlag("KitchenHoney");
            }
            else
            {
                gnome.SayAsActor("No touching in my kitchen!");
                GameState.SetGameFlag("KitchenTouching");
            }
        }

        protected override void ItemPickedUp(bool announce)
        {
            // Clearing TeaOrdered here means the swap happens once per order; later pickups go
            // straight to the base behaviour.
            if (GameState.HasGameFlag("TeaOrdered"))
            {
                GameState.UnsetGameFlag("TeaOrdered");
                GameState.SetGameFlag("Completed_Tea");
            }
            base.ItemPickedUp(announce);
        }

        protected override string ContainerDescription
        {
            get
            {
                return $"By {TheDesc} you see";
            }
        }

        protected override bool OnDrink()
        {
            // This is the same guard as IsTouchingAllowed, written out so the drink command ends
            // here with true.
            if (Container.InternalId == "KitchenTableOne")
            {
                var gnome = GameState.Find<KitchenGnome>();
                gnome.SayAsActor("Students have no need to touch teacups! Those are for teachers only!");
                GameState.SetGameFlag("KitchenTeacup");
                GameState.SetGameFlag("KitchenTouching");
                return true;
            }

            // The honey is moved into the player's room before the cup is removed, so it outlasts
            // the cup.
            var honey = GameState.Find<Honey>();
            if (Contains(honey))
            {
                RemoveContent(honey);
                GameState.Player.Location.AddContent(honey);
                Say($"You drink the tea. The teacup then disappears, but curiously leaves behind the honey sachet, which falls to the ground. But as to the teacup itself, no need to carry the dirty dishes or wash them! Magic!");
            }
            else
            {
                Say($"You drink the tea. The teacup then disappears. No need to carry the dirty dishes or wash them! Magic!");
            }
            // The cup is removed from the game on both branches.
            GameState.RemoveItem(this);
            return true;
        }
    }
}
