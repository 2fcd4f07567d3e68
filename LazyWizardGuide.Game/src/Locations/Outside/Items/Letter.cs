/*
 * A letter that can't be read or opened: both actions print a refusal and return true. Closing
 * prints "already closed" and still calls the base close handler, so the base result follows that
 * message.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Outside.Items;

public class Letter : Book
{
    public Letter(string internalId) : base(internalId)
    {
    }

    protected override bool OnRead()
    {
        Say("You better not open the mail of a teacher.");
        return true;
    }

    protected override bool OnOpen()
    {
        Say($"{TheDesc.Capitalize()} is addressed to Professor Coldrun. You better not open the mail of a teacher.");
        return true;
    }

    protected override bool OnClose()
    {
        Say($"{TheDesc.Capitalize()} is already closed.");
        return base.OnClose();
    }
}
