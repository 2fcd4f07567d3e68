/*
 * Loads a small JSON world of rooms, doors and a carried item into a TestHost that has not started
 * a game. The test then has the player learn the light and unlock spells and places the player in
 * a room. Each test casts spells through typed commands, then checks both the printed text and the
 * state flags on the entities.
 */
using LazyWizardGuide.Game.Spells;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameLibrary;
using Xunit;

namespace LazyWizardGuide.Tests;

/// <summary>
/// Casts the game's spells by command in a small world of their own, next to the game's world.
/// </summary>
public class SpellTests
{
    /// <summary>
    /// OakDoor starts closed and locked, while ClosetDoor is only closed. The "__Player__" location
    /// puts the berry in the player's possession.
    /// </summary>
    private const string World = """
        [
          { "id": "SpellCellar", "class": "DarkRoom", "sdesc": "Cellar", "ldesc": "A damp cellar." },
          { "id": "SpellHall", "class": "InsideRoom", "sdesc": "Hall", "exits": { "East": "OakDoor", "South": "ClosetDoor" } },
          { "id": "SpellYard", "class": "OutsideRoom", "sdesc": "Yard", "exits": { "West": "OakDoor" } },
          { "id": "SpellCloset", "class": "InsideRoom", "sdesc": "Closet", "exits": { "North": "ClosetDoor" } },
          { "id": "OakDoor", "class": "Door", "sdesc": "oak door", "words": "oak, door", "flags": "Lockable", "state": "Closed Locked",
            "exits": { "East": "SpellYard", "West": "SpellHall" } },
          { "id": "ClosetDoor", "class": "Door", "sdesc": "closet door", "words": "closet, door", "flags": "Lockable", "state": "Closed",
            "exits": { "South": "SpellCloset", "North": "SpellHall" } },
          { "id": "RedBerry", "class": "Item", "sdesc": "red berry", "words": "red, berry", "location": "__Player__" }
        ]
        """;

    private static TestHost Setup(string room)
    {
        // With start false, no new game is begun, so only the world loaded below is in play.
        var host = new TestHost(start: false);
        GameEntityLoader.Load(host.State, new[] { World }, new Dictionary<string, Stream>());
        // This runs after loading so that the doors named in the exits already exist.
        host.State.SetupDoors();
        host.State.Player.Learn(host.State.Find<LightSpell>());
        host.State.Player.Learn(host.State.Find<UnlockSpell>());
        host.State.PutPlayerInLocation(room);
        return host;
    }

    [Fact]
    public void LightSpellLightsADarkRoom()
    {
        var host = Setup("SpellCellar");
        var cellar = host.State.Find<DarkRoom>("SpellCellar");

        // The cellar is a DarkRoom, so looking before any light hides its long description.
        Assert.DoesNotContain("A damp cellar.", host.Play("look"));
        Assert.Contains("A damp cellar.", host.Play("cast light"));
        Assert.True(cellar.HasState(ItemState.LightsOn));
        // A second cast in the already lit room is refused.
        Assert.Contains("It is not dark here", host.Play("cast light"));
    }

    [Fact]
    public void UnlockSpellOpensALockedClosedDoorAndRefusesAnUnlockedOne()
    {
        var host = Setup("SpellHall");
        var oak = host.State.Find<Door>("OakDoor");
        var closet = host.State.Find<Door>("ClosetDoor");

        // The closet door first: a refusal keeps the berry the spell needs.
        Assert.Contains("does not require unlocking", host.Play("cast unlock on closet door"));
        // The refused cast leaves the closet door as it was.
        Assert.True(closet.HasState(ItemState.Closed));

        // Trying to open the oak door first confirms it is locked before the spell is cast.
        Assert.Contains("is locked", host.Play("open oak door"));
        Assert.Contains("click from the lock", host.Play("cast unlock on oak door"));
        // The unlock spell also leaves the door open, not just unlocked.
        Assert.False(oak.HasState(ItemState.Closed));
        // Unlocked for good: closing the door does not lock it again.
        host.Play("close oak door", "open oak door");
        Assert.False(oak.HasState(ItemState.Closed));
        // East from the hall leads through OakDoor to SpellYard, so this move only succeeds if the
        // door is passable.
        host.Play("east");
        Assert.Equal("SpellYard", host.State.Player.Location.InternalId);
    }
}
