/*
 * Loads a one-room world from inline JSON plus a dialog script for the clerk, puts the player in
 * that room, and plays typed commands against the engine's own Dialog, WaterTap, Dial and Actor
 * classes, checking the printed output. Setup gives each test a fresh host and world.
 */
using System.Text;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameLibrary;
using Xunit;

namespace LazyWizardGuide.Tests;

/// <summary>
/// Plays the engine's own items and dialog runner by command in a small world of their own.
/// </summary>
public class EngineItemTests
{
    private const string World = """
        [
          { "id": "Office", "class": "InsideRoom", "sdesc": "Office" },
          { "id": "Tap", "class": "WaterTap", "sdesc": "tap", "words": "tap", "location": "Office" },
          { "id": "Safe", "class": "Dial", "sdesc": "dial", "words": "dial", "location": "Office" },
          { "id": "Clerk", "class": "Actor", "sdesc": "clerk", "words": "clerk", "location": "Office" }
        ]
        """;

    private static TestHost Setup()
    {
        var host = new TestHost(start: false);
        // The script's section clerk_start says one line and then exits, so the say line after
        // exit must never print.
        var dialog = new MemoryStream(Encoding.UTF8.GetBytes(":clerk_start\nsay: Next!\nexit\nsay: Anything else?\n"));
        // Dialog streams are keyed by item id, so this script belongs to the Clerk entry of the
        // world.
        GameEntityLoader.Load(host.State, new[] { World }, new Dictionary<string, Stream> { ["Clerk"] = dialog });
        host.State.PutPlayerInLocation("Office");
        return host;
    }

    [Fact]
    public void DialogStopsAtItsExit()
    {
        var output = Setup().Play("talk to clerk");
        Assert.Contains("Next!", output);
        Assert.DoesNotContain("Anything else?", output);
    }

    [Fact]
    public void TapClosesAndDialTurnsOnAfterItsCombination()
    {
        var host = Setup();
        Assert.Contains("cannot be closed", host.Play("close tap"));

        // The combination is set directly to left to 10, then right to 20.
        host.State.Find<Dial>("Safe").Combination = new[] { new CombinationElement(DialDirection.Left, 10), new CombinationElement(DialDirection.Right, 20) };
        // Both turns are played in one call, so the click text may come from either of them.
        Assert.Contains("makes a loud click", host.Play("turn dial left to 10", "turn dial right to 20"));
        // After the combination is done, another turn still prints the plain turn message with its
        // number.
        Assert.Contains("You turn the dial left to 5.", host.Play("turn dial left to 5"));
    }
}
