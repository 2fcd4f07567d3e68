/*
 * A large plant container that warns before the base handling when pushed or pulled. It exposes
 * Search so the clay pot can forward search requests to it.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items;

class LargePlant : InContainer {
    
    public LargePlant(string internalId) : base(internalId) {
    }

    protected override bool OnPush() {
        Say($"{TheDesc.Capitalize()} is so huge you do not want to risk it falling over.");
        return base.OnPush();
    }

    protected override bool OnPull() {
        Say($"{TheDesc.Capitalize()} is so huge you do not want to risk it falling over.");
        return base.OnPull();
    }

    public void Search() {
        OnSearchIn();
    }

}
