/*
 * The gargoyle goes quiet once the global RunesDisabled flag is set: talking to it then prints a
 * silent message, and otherwise the base talk behaviour runs.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Actors
{
    public class EntranceHallGargoyle: Actor
    {
        public EntranceHallGargoyle(string internalId) : base(internalId)
        {

        }

        protected override bool OnTalkTo()
        {
            if (AreRunesDisabled)
            {
                Say($"{TheDesc.Capitalize()} is silent.");     
                return true;
            }
            return base.OnTalkTo();
        }

        /// <summary>
        /// The flag is read fresh on each access, so the gargoyle keeps no state of its own.
        /// </summary>
        public bool AreRunesDisabled => GameState.HasGameFlag("RunesDisabled");
    }
}
