/*
 * Stands for the library shelves as a whole. Taking or reading goes to SayManyBooks, which asks
 * the player to name one specific book. Eating or drinking gets a joke refusal, and no handler
 * changes state.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class BooksInTheLibrary : Prop
{
    public BooksInTheLibrary(string internalId) : base(internalId)
    {
    }

    protected override bool OnTake()
    {
        SayManyBooks();
        return true;
    }

    protected override bool OnRead()
    {
        SayManyBooks();
        return true;
    }

    protected override bool OnEat()
    {
        Say("What now, you think you a book worm or something?");
        return true;
    }

    protected override bool OnDrink()
    {
        Say("What now, you think you a book worm or something?");
        return true;
    }

    private static void SayManyBooks()
    {
        Say("The library contains a great many books. You will have to name the book you wish to read or get.");
    }
}
