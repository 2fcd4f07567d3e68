/*
 * Plays the full game by typed commands through TestHost and checks the printed text, the player's
 * room, game flags, achievements and engine state. OutOfTheExamRoom is a shared sequence that
 * unlocks the exam room door and goes east. Longer runs read walkthrough.txt. The walkthrough is
 * cut at a marker line or a command so that a side script such as rescue.txt or rope-escape.txt
 * can continue from that point.
 */
using StorytellerEngine.Services;
using Xunit;

namespace LazyWizardGuide.Tests;

/// <summary>
/// Plays the game through the engine joined as Program joins it.
/// </summary>
public class GameTests
{
    private static readonly string[] OutOfTheExamRoom = { "read book", "open cupboard", "take berry", "cast unlock on door", "east" };

    /// <summary>
    /// Single throws unless exactly one achievement has the id, so a misspelled id fails the test.
    /// </summary>
    private static bool Achieved(TestHost host, string id) =>
        host.State.Achievements.Single(a => a.InternalId == id).IsAchieved;

    [Fact]
    public void StartsInTheExamRoomAndQuits()
    {
        var host = new TestHost();
        Assert.Equal("ExamRoom", host.State.Player.Location.InternalId);

        // Quit needs the yes answer, and LastState must then read Terminated.
        var output = host.Play("help", "score", "quit", "yes");
        Assert.Contains("Help", output);
        // The expected text includes the brace markup as printed around the 93-point maximum.
        Assert.Contains("of {yellow}93{} points", output);
        Assert.Contains("Bye!", output);
        Assert.Equal(EngineState.Terminated, host.LastState);
    }

    [Fact]
    public void CastingAnUnknownSpellOnSomeoneNamesThem()
    {
        var host = new TestHost();
        Assert.Contains("mumble-jumble words, but nothing happens. No change to Professor Mirlena.", host.Play("cast zap on professor"));
    }

    [Fact]
    public void AgainRepeatsTheLastCommand()
    {
        var host = new TestHost();
        // Before any command has been typed, again has nothing to repeat.
        Assert.Contains("There is nothing to repeat.", host.Play("again"));
        // The text appears once each for look, again and g; splitting on it gives 4 pieces, so 3
        // matches.
        Assert.Equal(3, host.Play("look", "again", "g").Split("A bare stone room").Length - 1);
    }

    [Fact]
    public void MeIsThePlayer()
    {
        var host = new TestHost();
        Assert.Contains("You are Bartholomew,", host.Play("x me"));
        Assert.Contains("Kicking yourself rarely achieves anything.", host.Play("kick myself"));
    }

    [Fact]
    public void TheProfessorOrdersTeaAndGetsItFromTheKitchen()
    {
        var host = new TestHost();
        // Dialog answers are typed as option numbers.
        host.Play("talk to mirlena", "1", "2", "2");
        host.Play(OutOfTheExamRoom);
        Assert.Contains("By the teacup you see a honey sachet.", host.Play("south", "west", "south", "x teacup"));
        host.Play("take teacup", "north", "east", "north", "west");
        Assert.Contains("You are very kind, thank you!", host.Play("give teacup to mirlena"));
        // After the gift, the honey from the teacup ends up on ExamTable.
        Assert.Equal("ExamTable", host.State.Find<LazyWizardGuide.Game.Locations.Groundfloor.Items.Honey>().Container.InternalId);
    }

    [Fact]
    public void WhichDoYouMeanTakesTheAnswer()
    {
        var host = new TestHost();
        host.Play("talk to mirlena", "1", "3");
        host.Play(OutOfTheExamRoom);
        // take book is ambiguous here. The next line, magic book, is taken as the answer rather
        // than as a new command.
        Assert.Contains("Which do you mean, ", host.Play("east", "take book"));
        Assert.Contains("not allowed to take any books", host.Play("magic book"));
        // A new command instead of an answer keeps the dialog it starts.
        Assert.Contains("Every book a student could wish for.", host.Play("take book", "talk to librarian", "1"));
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

        // Once the game has Ended, any input, even an empty line, terminates the engine.
        host.Engine.ProcessInput("");
        Assert.Equal(EngineState.Terminated, host.LastState);
    }

    [Fact]
    public void TheJinnRescuesThePlayerFromTheVampire()
    {
        var walkthrough = TestHost.Script("walkthrough.txt");
        var host = new TestHost();
        // Plays the walkthrough up to the line starting with the rescue.txt marker, then plays
        // rescue.txt instead of the rest.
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
        // Plays the walkthrough through the command cast find on small rock, then plays the rope
        // script from there.
        host.Play(walkthrough.Take(Array.IndexOf(walkthrough, "cast find on small rock") + 1).ToArray());
        Assert.Contains("it will just drop down into the water", host.Play(TestHost.Script("rope-escape.txt")));
        Assert.Equal("SideOfSchool", host.State.Player.Location.InternalId);
        Assert.True(host.State.HasGameFlag("Exit_Completed"));
    }
}
