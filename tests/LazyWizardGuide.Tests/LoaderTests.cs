/*
 * Tests GameEntityLoader on a small inline JSON world. It covers item classes, exits with flags,
 * item flags, pickup score, word lists, placement under a container or on the player, and actor
 * dialogs read from streams keyed by item id. Word looks up the id of one reading of a spelling in
 * the shared dictionary. The second test adds a common item and checks that it is seen only in
 * rooms of the matching kind.
 */
using System.Text;
using StorytellerEngine;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameLibrary;
using StorytellerEngine.Parser;
using Xunit;

namespace LazyWizardGuide.Tests;

public class LoaderTests
{
    /// <summary>
    /// The exit value gives the destination first and then its flags. The words value lists
    /// adjectives before the comma and nouns after it. The flags value ends with !Fixed, which the
    /// test expects to clear the Fixed set earlier.
    /// </summary>
    private const string World = """
        [
          { "id": "Hall", "class": "InsideRoom", "sdesc": "Hall", "exits": { "East": "Yard Secret Silent" } },
          { "id": "Meadow", "class": "OutsideRoom", "sdesc": "Meadow", "ldesc": "Grass." },
          { "id": "HallTable", "class": "Table", "sdesc": "table", "location": "Hall" },
          { "id": "Berry", "class": "Item", "sdesc": "berry", "words": "small red, berry berries", "flags": "Fixed Small !Fixed", "score": "5", "location": "HallTable", "position": "IsUnder" },
          { "id": "Coin", "class": "Item", "sdesc": "coin", "words": "coin", "location": "__Player__" },
          { "id": "Guard", "class": "Actor", "sdesc": "guard", "location": "Hall" }
        ]
        """;

    private static void Load(GameState state) => GameEntityLoader.Load(state, new[] { World },
        new Dictionary<string, Stream> { ["Guard"] = new MemoryStream(Encoding.UTF8.GetBytes(":start\nsay: Halt!\nexit\n")) });

    /// <summary>
    /// Single requires exactly one reading of that type for the spelling.
    /// </summary>
    private static int Word(string word, WordType type) =>
        GameContext.Instance.Dictionary.FindAll(word).Single(w => w.Type == type).Id;

    [Fact]
    public void LoadsClassesPropertiesWordsPlacementAndDialogs()
    {
        // The shared context is reset and the player set up before Load, so the coin's __Player__
        // location is checked against that player.
        GameContext.Instance.Reset();
        var state = GameContext.Instance.GameState;
        state.SetupPlayer();
        Load(state);

        var hall = state.Find<InsideRoom>("Hall");
        Assert.Equal("Yard", hall.Exits[RoomDirections.East].DestinationId);
        Assert.Equal(ExitFlags.Secret | ExitFlags.Silent, hall.Exits[RoomDirections.East].Flags);

        var berry = state.Find<Item>("Berry");
        Assert.Equal(ItemFlags.Small, berry.Flags);
        // The score string 5 is read as the score for picking the item up.
        Assert.Equal(5, berry.ScoreForPickingUp);
        Assert.Same(state.Find<Item>("HallTable"), berry.Container);
        Assert.True(berry.HasState(ItemState.IsUnder));
        // berries and red both come from the berry's words, so they match; coin is not one of its
        // words, so it does not.
        Assert.True(berry.Matches(Word("berries", WordType.Noun), new[] { Word("red", WordType.Adjective) }));
        Assert.False(berry.Matches(Word("coin", WordType.Noun), new int[0]));
        Assert.Same(state.Player, state.Find<Item>("Coin").Container);

        var guard = state.Find<Actor>("Guard");
        Assert.Same(hall, guard.Location);
        Assert.True(hall.Contains(guard));
        Assert.Contains("start", guard.Dialog.Sections.Keys);
    }

    [Fact]
    public void SimpleCommonItemIsFoundInRoomsOfItsKind()
    {
        var host = new TestHost();
        Load(host.State);
        // The moon carries the Outside flag. Meadow is an OutsideRoom and Hall an InsideRoom, so
        // only the meadow shows it.
        host.State.MakeCommonItem(DSL.CreateSimpleItem(host.State, "moon", "A pale full moon.", "pale, moon").WithFlags(ItemFlags.Outside));

        host.State.PutPlayerInLocation("Meadow");
        Assert.Contains("A pale full moon.", host.Play("x pale moon"));
        host.State.PutPlayerInLocation("Hall");
        Assert.DoesNotContain("A pale full moon.", host.Play("x moon"));
    }
}
