/*
 * The librarian switches between awake and asleep only through FallsAsleep, Wakeup or the Wakeup
 * event, and CanBeWoken always returns false. Refuse gives her own lines for the teacup and the
 * magical herb and leaves every other item to the base refusal.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Actors
{
    public class Librarian : Actor
    {
        public Librarian(string internalId) : base(internalId)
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
            if (name == "Wakeup")
            {
                Wakeup();
            }
            // There is no else branch, so the base handler also runs after a Wakeup event.
            base.OnEvent(name);
        }


        public override void OnIdle()
        {
            base.OnIdle();
        }
        public void FallsAsleep()
        {
            ChangeActorState(ActorState.Sleeping);
        }

        public void Wakeup()
        {
            ChangeActorState(ActorState.Awake);
        }

        protected override bool CanBeWoken()
        {
            return false;
        }

        public override void Refuse(Item item)
        {
            if (item is Items.Teacup)
            {
                SayAsActor("You are very kind, but I usually drink coffee, not tea.");
            }
            else if (item is Spells.MagicalHerb)
            {
                SayAsActor("Oh dear, is this some sort of magical thing? I am sorry, but I do not want it.");
            }
            else
            {
                base.Refuse(item);
            }
        }
    }
}
