/*
 * A container based on UnderContainer that refuses to be read and prints a stale-news message
 * instead.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Secondfloor.Items; 

public class Newspapers : UnderContainer {
    public Newspapers(string internalId) : base(internalId) {
    }

    protected override bool OnRead() {
        Say("They seem to be from a few months ago, and so you decide to skip reading stale news. Who leaves old newspapers laying around anyway?");
        return true;
    }
}
