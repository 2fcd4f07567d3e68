/*
 * A ghost that leaves everything to the base actor, except that talking with it or kicking it
 * first sets the Tried_Ghost flag. The flag is set on every such attempt, before the base response
 * runs.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Actors
{
    public class Ghost : Actor
    {
        public Ghost(string internalId) : base(internalId)
        {

        }

        protected override void OnEvent(string name)
        {
            base.OnEvent(name);
        }

        public override void OnIdle()
        {
            base.OnIdle();
        }

        protected override bool OnTalkWith()
        {
            GameState.SetGameFlag("Tried_Ghost");
            return base.OnTalkWith();
        }

        protected override bool OnKick()
        {
            GameState.SetGameFlag("Tried_Ghost");
            return base.OnKick();
        }
    }
}
