/*
 * Base for library books that may only be read while the librarian sleeps.
 * IsLibrarianProtectingBook looks up the librarian on every call. While it is awake, take and read
 * are refused by the librarian and Hint_LibraryBooks is flagged. While it sleeps, reading goes to
 * Book.OnRead, but taking is still declined with a narration. Subclasses check the same property
 * before their own text.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class LibraryBook : Book
{
    public LibraryBook(string internalId) : base(internalId)
    {
    }

    protected override bool OnTake()
    {
        var librarian = GameState.Find<Librarian>();
        if (IsLibrarianProtectingBook)
        {
            librarian.SayAsActor("I am sorry my boy, but you are not allowed to take any books from the library while your exam is ongoing.");
            GameState.SetGameFlag("Hint_LibraryBooks");
            return true;
        }
            
        Say($"You better leave {TheDesc} here, in case the librarian wakes up.");
        return true;
    }

    protected override bool OnRead()
    {
        var librarian = GameState.Find<Librarian>();
        if (IsLibrarianProtectingBook)
        {
            librarian.SayAsActor("As much as it pains me, I am not allowed to let you read this book while your exam is ongoing.");
            GameState.SetGameFlag("Hint_LibraryBooks");
            return true;
        }
        return base.OnRead();
    }

    protected bool IsLibrarianProtectingBook => !GameState.Find<Librarian>().IsSleeping;
}
