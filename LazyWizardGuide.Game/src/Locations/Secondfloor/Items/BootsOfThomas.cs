/*
 * Red leather boots with the fixed id BootsOfThomas. Thomas takes them back for score, and the
 * player cannot wear them because they are the wrong size.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameLibrary.DSL;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items;

[Words("comfortable soft red leather, boot boots")]
public class BootsOfThomas: Item {

    public BootsOfThomas() : base("BootsOfThomas") {
        ShortDescription = "red leather boots";
        LongDescription = "Comfortable looking boots made of soft red leather.";
        IsShortDescriptionPlural = true;
    }

    protected override bool OnWear() {
        Say(TheDesc + " " + IsOrAre + " not your size.");
        return true;
    }

}
