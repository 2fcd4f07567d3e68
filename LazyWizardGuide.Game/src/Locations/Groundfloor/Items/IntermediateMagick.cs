/*
 * While the librarian is awake, reading falls back to LibraryBook.OnRead, which refuses. Otherwise
 * it introduces three spells and, under the ReadIntermediateMagick key, teaches the
 * enter-painting, find and light spells and adds 2 points.
 */
using LazyWizardGuide.Game.Spells;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class IntermediateMagick : LibraryBook
{
    public IntermediateMagick(string internalId) : base(internalId)
    {
    }

    protected override bool OnRead()
    {
        // This guard must come first; without it the spells could be learnt while the librarian
        // forbids reading.
        if (IsLibrarianProtectingBook)
        {
            return base.OnRead();
        }
            
        Say("You are now ready for more complicated spells with this book, {yellow}Intermediate Magic{}.");

        Say("Some of these spells can be cast even without a material component.");

        Say("The first spell we are learning allows you to enter a painting. You can literally enter the scene that is depicted in the picture. You just need to have a magnifying glass.");

        Say("The second spell we are learning can be used to find a lost item.");

        Say("The third spell we are learning can produce light where there is darkness.");

        Once("ReadIntermediateMagick", () =>
        {
            GameState.Player.Learn(GameState.Find<EnterPaintingSpell>());
            GameState.Player.Learn(GameState.Find<FindSpell>());
            GameState.Player.Learn(GameState.Find<LightSpell>());
            GameState.AddScore(2);
        });

        return true;
    }
}
