/*
 * Defines a dungeon skeleton prop that answers violent, caring and repair actions with fixed
 * flavour lines instead of changing anything. Talking and yelling at it, or with it, all go
 * through one Talk helper that differs only in the verb. Every override here returns true.
 */
using StorytellerEngine.GameEntities;
using static StorytellerEngine.GameEntities.Item;
using StorytellerEngine.Utils;
using StorytellerEngine;

namespace LazyWizardGuide.Game.Locations.Dungeons.Items
{
    public class Skeleton : Prop
    {
        public Skeleton(string internalId) : base(internalId)
        {
        }

        protected override bool OnPet()
        {
            Say($"You dislike petting things without fur.");
            return true;
        }
        protected override bool OnAttack()
        {
            Say($"I think it is fair to say {TheDesc} has already been taken care of.");
            return true;
        }
        /// <summary>
        /// Kicking, breaking and breaking with any item give the same refusal, whatever item is
        /// passed.
        /// </summary>
        protected override bool OnKick()
        {
            Say("You should not disturb the dead.");
            return true;
        }
        protected override bool OnBreak()
        {
            Say("You should not disturb the dead.");
            return true;
        }
        protected override bool OnBreakWith(Item objectToUse)
        {
            Say("You should not disturb the dead.");
            return true;
        }
        protected override bool OnFix()
        {
            Say($"{TheDesc.Capitalize()} is dead, resurrection is not an option here.");
            return true;
        }
        protected override bool OnClean()
        {
            Say($"Let {TheDesc} rest in peace.");
            return true;
        }
        /// <summary>
        /// Talk-to and talk-with use Talk's default verb, so both print "You say:".
        /// </summary>
        protected override bool OnTalkTo()
        {
            Talk();
            return true;
        }
        protected override bool OnTalkWith()
        {
            Talk();
            return true;
        }
        /// <summary>
        /// Both yell actions pass "yell", which changes the player's line to "You yell:".
        /// </summary>
        protected override bool OnYellTo()
        {
            Talk("yell");
            return true;
        }
        protected override bool OnYellWith()
        {
            Talk("yell");
            return true;
        }

        /// <summary>
        /// The player's line goes through the engine's Say directly, with the "{yellow}…{}" markers
        /// around the verb prefix, and the skeleton's silent reply follows through the item's own
        /// Say. For example, verb "yell" prints "{yellow}You yell:{} Alas, poor Yorick!".
        /// </summary>
        private void Talk(string verb = "say")
        {
            GameContext.Instance.Engine.Say("{yellow}You " + verb + ":{} Alas, poor Yorick!");
            Say($"{TheDesc.Capitalize()} doesn't seem to be a fellow of infinite jest. It is silent as the grave.");
        }
    }
}
