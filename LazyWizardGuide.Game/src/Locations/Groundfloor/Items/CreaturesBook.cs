/*
 * Reading this book while the librarian sleeps sets the BLT flag, then the usual LibraryBook read
 * handling runs.
 */
namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class CreaturesBook : LibraryBook
{
    public CreaturesBook(string internalId) : base(internalId)
    {
    }

    protected override bool OnRead()
    {
        if (!IsLibrarianProtectingBook)
        {
            GameState.SetGameFlag("BLT");
        }
        return base.OnRead();
    }
}
