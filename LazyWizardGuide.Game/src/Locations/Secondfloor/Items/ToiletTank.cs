/*
 * A prop for the toilet tank that answers every push, pull, sit, clean, break, open and close
 * attempt with a refusal message, with the Surface flag cleared as on the toilet.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items;

public class ToiletTank : Prop {
    public ToiletTank(string internalId) : base(internalId) {
        Flags &= ~ItemFlags.Surface;
    }

    protected override bool OnPush()
    {
      return DoNotWantToTouchTheToilet();
    }

    protected override bool OnPull()
    {
      return DoNotWantToTouchTheToilet();
    }

    /// <summary>
    /// Sitting maps to the do-not-touch message here, unlike Toilet, where sitting gets the
    /// no-need-to-go message.
    /// </summary>
    protected override bool OnSitInto()
    {
      return DoNotWantToTouchTheToilet();
    }

    protected override bool OnSitOnto()
    {
      return DoNotWantToTouchTheToilet();
    }

    protected override bool OnClean() {
        Say("No need to do that by hand. There should probably be a spell for that (that you do not know).");
        return true;
    }

    protected override bool OnBreak() {
        return DoNotBreakToilet();
    }

    protected override bool OnBreakWith(Item? objectToUse) {
        return DoNotBreakToilet();

    }

    /// <summary>
    /// These helpers repeat the Toilet ones because those are private to Toilet; keep the texts in
    /// step if either changes.
    /// </summary>
    private static bool DoNotBreakToilet() {
        Say("You don't want to do that. That would probably just cause a water accident.");
        return true;
    }

    protected override bool OnOpen() {
      Say($"There is no need to play plumber in this game.");
      return true;
    }
    
    protected override bool OnClose() {
      Say($"There is no need to play plumber in this game.");
      return true;
    }

    private static bool DoNotWantToTouchTheToilet() {
        Say("No need to touch the toilet. You know, germs. Just leave it be.");
        return true;
    }


}
