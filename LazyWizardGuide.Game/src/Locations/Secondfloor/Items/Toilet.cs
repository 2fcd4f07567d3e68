/*
 * A toilet built on Box that accepts no contents and turns every sit, use, open, close, push,
 * pull, break, clean, drink, eat and enter attempt into a refusal message. The handlers share
 * three static helpers that print and return true, so each override can return their result
 * directly.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.CommonItems;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items; 

public class Toilet : Box {

    public Toilet(string internalId) : base(internalId) {
        // Clears the Surface flag; CanAddContent separately refuses every item, and
        // ExplainWhyCannotAdd gives the reason.
        Flags &= ~ItemFlags.Surface;
    }

    public override bool CanAddContent(Item? item) {
        return false;
    }

    public override void ExplainWhyCannotAdd(Item? item) {
        Say($"Why on earth would you want to put anything in a toilet? It will get wet and its full of germs anyway. Yuck!");
    }

    protected override bool OnSitInto() {
        // Sitting in, sitting on and using share one message; opening, closing, pushing and
        // pulling share the do-not-touch message.
        return DoNotWantToUseTheToilet();
    }

    protected override bool OnSitOnto() {
        return DoNotWantToUseTheToilet();
    }

    protected override bool OnUse() {
        return DoNotWantToUseTheToilet();
    }

    protected override bool OnOpen() {
        return DoNotWantToTouchTheToilet();
    }

    protected override bool OnPush() {
        return DoNotWantToTouchTheToilet();
    }

    protected override bool OnPull() {
        return DoNotWantToTouchTheToilet();
    }

    protected override bool OnClose() {
        return DoNotWantToTouchTheToilet();
    }

    protected override bool OnBreak() {
        return DoNotBreakToilet();
    }

    protected override bool OnBreakWith(Item? objectToUse) {
        return DoNotBreakToilet();

    }
    /// <summary>
    /// Breaking with or without a tool gives the same answer; the tool is ignored.
    /// </summary>
    private static bool DoNotBreakToilet() {
        Say("You don't want to do that. That would probably just cause a water accident.");
        return true;
    }

    protected override bool OnClean() {
        Say("No need to do that by hand. There should probably be a spell for that (that you do not know).");
        return true;
    }

    protected override bool OnDrink() {
        // Drinking and eating give the same one-word reply.
        Say("Disgusting!");
        return true;
    }

    protected override bool OnEat() {
        Say("Disgusting!");
        return true;
    }

    protected override bool OnEnter() {
        Say("Luckily, you do not fit into the toilet.");
        return true;
    }

    private static bool DoNotWantToTouchTheToilet() {
        Say("No need to touch the toilet. You know, germs. Just leave it be.");
        return true;
    }

    private static bool DoNotWantToUseTheToilet() {
        Say("You don't have a need to go.");
        return true;
    }
}
