/*
 * Tests GameState through a TestHost: save and restore commands, a refused save from another
 * version, timed triggers and daemons, Once, multi-part achievements, swapping items, Find and
 * direction helpers. Turns moves time forward without typed commands, and Probe records the event
 * names passed to OnEvent, so the tests can check which timers fired and in what order. Tests that
 * play commands check the returned text. The others inspect the state directly.
 */
using System.Text;
using LazyWizardGuide.Game;
using LazyWizardGuide.Game.Locations.Groundfloor.Items;
using LazyWizardGuide.Game.Locations.Outside.Items;
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using LazyWizardGuide.Game.Locations.Yard.Actors;
using Newtonsoft.Json;
using StorytellerEngine.GameEntities;
using Xunit;

namespace LazyWizardGuide.Tests;

public class GameStateTests
{
    /// <summary>Records the events fired on it.</summary>
    private class Probe : Item
    {
        public Probe() : base("TestProbe") { }
        public List<string> Fired { get; } = new();
        protected override void OnEvent(string name) => Fired.Add(name);
    }

    /// <summary>
    /// Each turn first raises CurrentTurn and then calls Engine.Update, the same pair on every
    /// loop.
    /// </summary>
    private static void Turns(TestHost host, int count)
    {
        for (var i = 0; i < count; i++)
        {
            host.State.CurrentTurn++;
            host.Engine.Update();
        }
    }

    [Fact]
    public async Task SaveAndRestoreCommandsBringBackItemsDoorsFlagsAndScore()
    {
        var host = new TestHost();
        var s = host.State;
        // Everything changed before the save comes back after the restore: the carried honey, the
        // open door, the flag, the Once key and 7 points. The point added after the save does not.
        s.Player.AddContent(s.Find<Honey>());
        s.Find<Door>("YardDoor").UnsetState(ItemState.Closed);
        s.SetGameFlag("TestFlag");
        s.Once("TestOnce", () => { });
        s.AddScore(7);
        host.Play("save roundtrip");
        s.AddScore(1);
        // Saving to a name that exists asks first; answering no leaves the file holding the
        // 7-point game.
        Assert.Contains("already exists", host.Play("save roundtrip", "no"));
        host.Play("restore roundtrip", "yes");

        // Read again from host so the checks run on whatever GameState the restore left there.
        s = host.State;
        Assert.Same(s.Player, s.Find<Honey>().Container);
        Assert.False(s.Find<Door>("YardDoor").HasState(ItemState.Closed));
        Assert.True(s.HasGameFlag("TestFlag"));
        Assert.True(s.HasOccured("TestOnce"));
        Assert.Equal(7, s.CurrentScore);
        // After the restore, the player is in the start room named in the game info.
        Assert.Equal(s.Context.Game.Info.StartroomName, s.Player.Location.InternalId);

        s.AddScore(1);
        // This time yes overwrites the file with 8 points, and restoring it gives 8, which shows
        // the overwrite took effect.
        host.Play("save roundtrip", "yes", "restore roundtrip", "yes");
        Assert.Equal(8, host.State.CurrentScore);

        // A long name with one bad character at the end is refused at once.
        Assert.Contains("is invalid", await Task.Run(() => host.Play("save " + new string('a', 40) + "!")).WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public void SaveFromAnotherVersionIsRefused()
    {
        var host = new TestHost(start: false);
        var s = host.State;
        var data = s.Save();
        data.SaveGameVersion = "OLD";
        // The save data is written as JSON straight into storage, with a version string that
        // cannot match.
        var old = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
        host.Engine.Storage.SaveFile("old.sav", old);
        s.SetGameFlag("Unsaved");

        // A restore invoked as a command must refuse the file and leave the current game running.
        host.Engine.RestoreSavedGame("old", invokedAsCommand: true);

        // The same instance remains, and the flag set after the save is still there.
        Assert.Same(s, host.State);
        Assert.True(s.HasGameFlag("Unsaved"));

        // A refused auto save starts a new game in the start room and is removed.
        host.Engine.Storage.SaveFile("@auto@.sav", old);
        host.Engine.Settings.AutoSave = true;
        // With AutoSave on, starting with autoLoad tries the auto save file first.
        host.Engine.StartNewGame(prompt: false, autoLoad: true);
        Assert.Equal("ExamRoom", host.State.Player.Location?.InternalId);
        Assert.False(host.Files.ContainsKey("@auto@.sav"));
    }

    [Fact]
    public void TriggerFiresOnceAfterItsTurnsAndDaemonRepeats()
    {
        var host = new TestHost();
        var probe = new Probe();
        // The trigger is due after 3 turns and the daemon repeats every 2. Turn 2 fires Daemon,
        // turn 3 fires Trigger and turn 4 fires Daemon again. After KillDaemon, 4 more turns add
        // nothing, because the trigger fires only once.
        host.State.SetTrigger(probe, "Trigger", 3);
        host.State.SetDaemon(probe, "Daemon", 2);

        Turns(host, 2);
        Assert.Equal(new[] { "Daemon" }, probe.Fired);
        Turns(host, 1);
        Assert.Equal(new[] { "Daemon", "Trigger" }, probe.Fired);
        Turns(host, 1);
        Assert.Equal(new[] { "Daemon", "Trigger", "Daemon" }, probe.Fired);

        host.State.KillDaemon(probe, "Daemon");
        Turns(host, 4);
        Assert.Equal(3, probe.Fired.Count);
    }

    [Fact]
    public void OnceRunsTheActionOnlyTheFirstTime()
    {
        var s = new TestHost().State;
        var first = 0;
        var later = 0;

        Assert.False(s.HasOccured("Key"));
        // The first call runs the first action and records the key. The second call finds the key
        // and runs the second action instead, so each counter ends at 1.
        s.Once("Key", () => first++, () => later++);
        s.Once("Key", () => first++, () => later++);

        Assert.True(s.HasOccured("Key"));
        Assert.Equal((1, 1), (first, later));
    }

    [Fact]
    public void MultiPartAchievementCountsDistinctPartsAndIsKept()
    {
        var host = new TestHost();
        host.State.Achieve("OUTOFSCHOOL", "ROPE");
        // ROPE twice and RUNES once give a counter of 2, because a repeated part is not counted
        // again.
        host.State.Achieve("OUTOFSCHOOL", "ROPE");
        host.State.Achieve("OUTOFSCHOOL", "RUNES");

        var achievement = host.State.Achievements.Single(a => a.InternalId == "OUTOFSCHOOL");
        Assert.True(achievement.IsAchieved);
        Assert.Equal(2, achievement.AchievedCounter);

        // Achievements survive ResetGame, and the counter is still 2 on the new state's
        // achievement.
        host.Engine.ResetGame();
        Assert.Equal(2, host.State.Achievements.Single(a => a.InternalId == "OUTOFSCHOOL").AchievedCounter);
    }

    [Fact]
    public void SwapItemsPutsTheNewOneInTheOldPlace()
    {
        var s = new TestHost().State;
        var table = s.Find<Container>("KitchenTableOne");
        var honey = s.Find<Honey>();
        var letter = s.Find<Letter>();
        honey.Container?.RemoveContent(honey);
        // The honey is placed under the table, so the swap must carry the IsUnder position over to
        // the letter.
        table.AddContent(honey, ItemState.IsUnder);

        s.SwapItems(honey, letter);

        Assert.Null(honey.Container);
        Assert.Same(table, letter.Container);
        Assert.True(letter.HasState(ItemState.IsUnder));

        var cat = s.Find<Cat>();
        var room = cat.Location;
        var troll = s.Find<Troll>();
        // Swapping actors moves the troll into the cat's room, and the room's own contents change
        // as well.
        s.SwapItems(cat, troll);

        Assert.Same(room, troll.Location);
        Assert.True(room.Contains(troll));
        Assert.Null(cat.Location);
        Assert.False(room.Contains(cat));
    }

    [Fact]
    public void FindWithoutIdPrefersTheExactClass()
    {
        var s = new TestHost().State;
        // With no id, Find returns an object of exactly the requested class.
        Assert.IsType<Cauldron>(s.Find<Cauldron>());
        // An unknown id gives null.
        Assert.Null(s.Find<Item>("NoSuchId"));
    }

    [Fact]
    public void InvertDirectionAndDirectionNames()
    {
        var s = new TestHost(start: false).State;
        // NorthEast inverts to SouthWest, and None stays None.
        Assert.Equal(RoomDirections.SouthWest, s.InvertDirection(RoomDirections.NorthEast));
        Assert.Equal(RoomDirections.None, s.InvertDirection(RoomDirections.None));

        // The game's aliases still print the full names.
        Assert.Equal("out", RoomDirections.O.ToString().ToLower());
    }
}
