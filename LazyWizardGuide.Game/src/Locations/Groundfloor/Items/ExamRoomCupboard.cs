/*
 * Opening the cupboard before TalkedToMirlena is set makes Professor Mirlena scold the player and
 * returns true without opening it. Once that flag exists, the normal Cupboard open runs.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities.CommonItems;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

internal class ExamRoomCupboard : Cupboard
{
    public ExamRoomCupboard(string internalId) : base(internalId)
    {
    }

    protected override bool OnOpen()
    {
        if (!GameState.HasGameFlag("TalkedToMirlena"))
        {
            var mirlena = GameState.Find<ProfessorMirlena>();
            Say("As you reach for the cupboard, Professor Mirlena snaps at you.");
            // The empty Say sits between the narration and her spoken line.
            Say("");
            mirlena.SayAsActor("Mr Bartholomew if you could please listen to me before you start with your exam!");
            return true;
        }
        return base.OnOpen();
    }
}
