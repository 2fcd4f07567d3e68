/*
 * Actor that moves by itself between rooms whose ids are listed in allowedLocations. Listing any
 * ids registers a recurring "Wandering" daemon. Each time it fires there is a 60% chance to step
 * through a random visible exit that leads to an allowed room. StopWandering removes the daemon.
 */
using StorytellerEngine.GameLibrary;
using static StorytellerEngine.GameEntities.Room;

namespace StorytellerEngine.GameEntities;

/// <summary>
/// Actor that wanders around within the allowed location and occasionally executes idle actions.
/// </summary>
public class WanderingActor : Actor
{
    #region Attributes

    public List<string> AllowedLocations { get; } = new();
    public int MinTurnsInOnePlace { get; set; } = 2;
    public int MaxTurnsInOnePlace { get; set; } = 5;

    #endregion
    
    #region Construction

    public WanderingActor(string internalId) : base(internalId)
    {
    }

    protected internal override void CreateFromDescription(GameEntityDescription desc)
    {
        base.CreateFromDescription(desc);

        var allowedLocations = desc.GetProperty("allowedLocations", null);
        if (allowedLocations != null)
        {
            // Room ids are separated by single spaces and added to any ids already in the list.
            AllowedLocations.AddRange(allowedLocations.Split(' '));
            StartWandering();
        }
    }
    #endregion

    #region Methods
    private const string Wandering = nameof(Wandering);

    public void StartWandering()
    {
        SetDaemon(nameof(Wandering), 3);
    }

    public void StopWandering()
    {
        KillDaemon(nameof(Wandering));
    }
    protected override void OnEvent(string name)
    {
        if (name == nameof(Wandering))
        {
            // Next(100) gives 0 to 99, so 60 of the 100 values move the actor.
            if (GameState.Random.Next(100) < 60) WanderNow();
        }
        else
            base.OnEvent(name);
    }

    private void WanderNow()
    {
        // An actor placed in no room cannot wander.
        if (Location == null) return;
        
        var exits = Location.Exits;
        
        // Find my allowed directions to go in
        var possibleExits = new List<RoomDirections>();
        foreach (var kvp in exits)
        {
            if (kvp.Value.IsSecret) continue;
            // Exits are filtered by destination id, so an allowed room is only reachable through a
            // direct exit from the current room.
            if (!AllowedLocations.Contains(kvp.Value.DestinationId)) continue;
            possibleExits.Add(kvp.Key);
        }

        if (possibleExits.Count == 0) return;

        var moveIndex = GameState.Random.Next(possibleExits.Count);
        var direction = possibleExits[moveIndex];
        var room = GameState.Find<Room>(exits[direction].DestinationId);
        
        EnterNewLocation(room, direction);
    }
    #endregion
}
