/*
 * The exam jinn teaches the call-jinn spell when its GiveCallJinnSpell event fires and passes
 * every other event to the base actor. RescuePlayer narrates a time rewind and moves the jinn into
 * the player's current room if it is elsewhere. It then sets the HasBeen_Resurrected flag.
 */
using LazyWizardGuide.Game.Spells;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Actors
{
    public class ExamJinn : Actor
    {
        public ExamJinn(string internalId) : base(internalId)
        {

        }
        protected override void OnEvent(string name)
        {
            if (name == "GiveCallJinnSpell")
            {
                GameState.Player.Learn(GameState.Find<CallJinnSpell>());
            }
            else
            {
                base.OnEvent(name);
            }
        }

        public void RescuePlayer()
        {
            Say($"In the darkness, you hear the voice of the exam jinn.");
            SayAsActor($"Well, accidents do happen. But fear not, I am here to help you. I will rewind time and you can try again.");
            Say($"You feel and hear the gears of time rewind a little.");
            SayAsActor($"There. Better luck next time!");
            Say($"You once again find yourself standing in {GameState.Player.Location.TheDesc}.");
            // The move is skipped when the jinn already stands in the player's room, so it only
            // enters a room it is not in.
            if (Location != GameState.Player.Location)
            {
                EnterNewLocation(GameState.Player.Location, RoomDirections.Up, false);
            }
            GameState.SetGameFlag("HasBeen_Resurrected");
        }
    }
}
