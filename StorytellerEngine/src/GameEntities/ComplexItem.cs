namespace StorytellerEngine.GameEntities;

/// <summary>
/// Functions the same as a "normal" container, except that the player cannot put objects into it,
/// thus the built-in support for making items containers is presented externally as a basis from
/// which to build a complex item.
/// </summary>
public class ComplexItem : Container
{
    #region Construction

    public ComplexItem(string internalId) : base(internalId)
    {
        // Initially "in container" regardless of its `StaticIn` flag.
        Flags = ItemFlags.InContainer;
        
        // Remove the `StaticIn` status from a complex item, since it acts as a "normal" container internally.
        Flags &= ~ItemFlags.StaticIn;
    }

    #endregion
    
    #region Methods

    /// <summary>
    /// The player can never put items in; contents are only set up by the game itself.
    /// </summary>
    public override bool CanAddContent(Item item)
    {
        return false;
    }

    public override void ExplainWhyCannotAdd(Item item)
    {
        Say($"You have no idea how to put {item.TheDesc} into {TheDesc}.");
    }

    /// <summary>
    /// Contents are still described when present, but an empty complex item never reports that it
    /// is empty, whatever the caller asked.
    /// </summary>
    public override void DescribeContents(bool shouldAlsoDescribeIfEmpty = true)
    {
        // Let the other abilities handle the complex item without trying
        // to describe its contents.
        base.DescribeContents(shouldAlsoDescribeIfEmpty: false);
    }

    #endregion
}
