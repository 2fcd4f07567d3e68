/*
 * A book that adds nothing to the base Book behaviour.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.CommonItems;
using StorytellerEngine.GameLibrary.DSL;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items; 

public class RuneBook: Book {
    public RuneBook(string internalId) : base(internalId) {
    }
}
