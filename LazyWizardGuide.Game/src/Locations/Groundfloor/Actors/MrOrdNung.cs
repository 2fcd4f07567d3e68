/*
 * An actor with no behaviour of its own: events and idle turns go straight to the base actor, and
 * TheDesc is its short description.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Actors
{
    public class MrOrdNung : Actor
    {
        public MrOrdNung(string internalId) : base(internalId)
        {

        }

        public override string TheDesc
        {
            get {
                return this.GetShortDescription();
            }
        }

        protected override void OnEvent(string name)
        {
            base.OnEvent(name);
        }


        public override void OnIdle()
        {
            base.OnIdle();
        }
    }
}
