using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Outside.Items;

/// <summary>
/// ADesc is "some" plus ShortDescription; for example, a ShortDescription of lettuce reads "some
/// lettuce".
/// </summary>
public class Lettuce : Item
{
    public Lettuce(string internalId) : base(internalId)
    {
    }
    public override string ADesc => $"some {ShortDescription}";
}
