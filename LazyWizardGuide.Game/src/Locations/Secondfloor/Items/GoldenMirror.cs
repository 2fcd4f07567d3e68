/*
 * A fixed prop whose only custom response is a reflection message when the player looks into it.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items; 

public class GoldenMirror : Prop {

    public GoldenMirror(string internalId) : base(internalId) {
    }

    protected override bool OnLookIn() {
        Say("Your handsome mirror image looks back at you.");
        return true;
    }
}
