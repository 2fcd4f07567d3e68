using StorytellerEngine.Services;
using Xunit;

namespace LazyWizardGuide.Tests;

/// <summary>
/// Plays the game through the engine joined as Program joins it.
/// </summary>
public class GameTests
{
    private static bool Achieved(TestHost host, string id) =>
        host.State.Achievements.Single(a => a.InternalId == id).IsAchieved;

    [Fact]
    public void StartsInTheExamRoomAndQuits()
    {
        var host = new TestHost();
        Assert.Equal("ExamRoom", host.State.Player.Location.InternalId);

        var output = host.Play("help", "score", "quit", "yes");
        Assert.Contains("Help", output);
        Assert.Contains("Bye!", output);
        Assert.Equal(EngineState.Terminated, host.LastState);
    }

    [Fact]
    public void WalkthroughFinishesTheGame()
    {
        var host = new TestHost();
        host.Play(TestHost.Script("walkthrough.txt"));
        Assert.True(Achieved(host, "ACT1"));
        Assert.True(Achieved(host, "ACT2"));
        Assert.True(Achieved(host, "WIZARD"));
        Assert.Equal(EngineState.Ended, host.Engine.State);

        host.Engine.ProcessInput("");
        Assert.Equal(EngineState.Terminated, host.LastState);
    }

    [Fact]
    public void TheJinnRescuesThePlayerFromTheVampire()
    {
        var walkthrough = TestHost.Script("walkthrough.txt");
        var host = new TestHost();
        host.Play(walkthrough.TakeWhile(line => !line.StartsWith("# rescue.txt")).ToArray());
        var output = host.Play(TestHost.Script("rescue.txt"));
        Assert.Contains("You die", output);
        Assert.False(host.State.HasGameFlag("Event_Vampire"));
        Assert.True(host.State.DoesPlayerHave<LazyWizardGuide.Game.Locations.InvisibleForest.Items.NightMoss>());
    }

    [Fact]
    public void RopeAndWindowLeadOutOfTheSchool()
    {
        var walkthrough = TestHost.Script("walkthrough.txt");
        var host = new TestHost();
        host.Play(walkthrough.Take(Array.IndexOf(walkthrough, "cast find on small rock") + 1).ToArray());
        host.Play(TestHost.Script("rope-escape.txt"));
        Assert.Equal("SideOfSchool", host.State.Player.Location.InternalId);
        Assert.True(host.State.HasGameFlag("Exit_Completed"));
    }
}
