namespace StorytellerEngine.GameLibrary;

public enum SaveMethod
{
    /// <summary>
    /// The object is left out of the generic object data of a save.
    /// </summary>
    None,
    /// <summary>
    /// The object's Item.Save data is written with the save; the default for every item.
    /// </summary>
    ObjectState,
}

/// <summary>
/// Tells GameState.Save how objects of a class (and its subclasses) are saved.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class SerializeDataAttribute : Attribute
{
    public SaveMethod Method { get; }

    public SerializeDataAttribute() : this(SaveMethod.ObjectState)
    {
    }

    public SerializeDataAttribute(SaveMethod method)
    {
        Method = method;
    }
}
