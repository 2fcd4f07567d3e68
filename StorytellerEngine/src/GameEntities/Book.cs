/*
 * A book is a readable prop that cannot be locked. Opening it reads it, and closing it only prints
 * a reminder.
 */
using StorytellerEngine.GameLibrary;

namespace StorytellerEngine.GameEntities;

public class Book : ReadableProp
{
	public Book(string internalId) : base(internalId)
	{
		Flags &= ~ItemFlags.Lockable;
	}

	protected override bool OnOpen()
	{
		return OnRead();
	}

	protected override bool OnClose()
	{
		Item.Say("No need to close " + TheDesc + ". Whenever you are not reading it, it is closed.");
		return true;
	}
}
