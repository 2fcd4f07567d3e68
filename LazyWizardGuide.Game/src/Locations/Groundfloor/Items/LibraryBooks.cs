/*
 * Same reply as BooksInTheLibrary's SayManyBooks, but only reading is overridden here, so other
 * actions fall to Prop.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class LibraryBooks : Prop
{
    public LibraryBooks(string internalId) : base(internalId)
    {
    }

    protected override bool OnRead()
    {
        Say("The library contains a great many books. You will have to name the book you wish to read or get.");
        return true;
    }
}
