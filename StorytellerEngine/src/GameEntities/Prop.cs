/*
 * A fixed, silent item; the constructor replaces any flags set by the base.
 */
using StorytellerEngine.GameLibrary;

namespace StorytellerEngine.GameEntities;

public class Prop : Item
{
	public Prop(string internalId) : base(internalId)
	{
		Flags = ItemFlags.Fixed | ItemFlags.Silent;
	}
}
