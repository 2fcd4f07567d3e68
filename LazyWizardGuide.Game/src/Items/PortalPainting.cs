/*
 * Models a painting that serves as a portal, with touch and enter responses written as painting
 * descriptions. Entering clears the Blocked state only while the player holds both the magnifying
 * glass and the enter-painting spell. It then hands off to the base portal entry and sets Blocked
 * again afterwards.
 */
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using LazyWizardGuide.Game.Spells;
using StorytellerEngine;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.CommonItems;
using static StorytellerEngine.GameEntities.Item;

namespace LazyWizardGuide.Game.Items
{
    public class PortalPainting : Portal
    {
        public PortalPainting(string internalId) : base(internalId)
        {
        }

        protected override void SayCannotEnter()
        {
            Say($"And how do you picture entering {TheDesc}? Sounds pretty impossible to me!");
        }

        protected override void SayStepThrough()
        {
            Say($"You cast the {{green}}enter painting{{}} spell. You suddenly experience a strong pulling sensation as you are sucked into {TheDesc}.");
        }

        protected override bool OnTouch()
        {
            Say($"You can feel the brushstrokes of the dried oil paint under your fingers.");
            return true;
        }

        /// <summary>
        /// Public entry point that runs the same checks as a normal enter command and discards the
        /// result.
        /// </summary>
        public void DoEnter()
        {
            OnEnter();
        }

        /// <summary>
        /// Blocked is set again even when it was cleared, so the next attempt re-checks both items
        /// rather than inheriting an earlier unblock.
        /// </summary>
        protected override bool OnEnter()
        {
            if (GameState.DoesPlayerHave<MagnifyingGlass>() && GameState.DoesPlayerHave<EnterPaintingSpell>())
            {
                UnsetState(ItemState.Blocked);
            }
            var returnVal = base.OnEnter();
            SetState(ItemState.Blocked);
            return returnVal;
        }
    }
}
