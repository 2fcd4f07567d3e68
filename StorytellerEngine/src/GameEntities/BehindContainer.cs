namespace StorytellerEngine.GameEntities;

/// <summary>
/// Behind container means that it cannot be
/// reached without moving the container itself away.
/// </summary>
public class BehindContainer : Container
{
    public BehindContainer(string internalId) : base(internalId)
    {
        // A behind container is never open or closed; reaching what it hides requires moving the
        // container itself.
        Flags &= ~ItemFlags.OpenOrClosedContainer;
        Flags |= ItemFlags.BehindContainer;
    }

    /// <summary>
    /// Nothing can be moved into this container.
    /// </summary>
    protected override bool CanMoveObjectIntoContainer(Container container, ItemState containedLocation)
    {
        return false;
    }
}
