/*
 * A Cupboard under its own type, adding no behaviour of its own.
 */
using StorytellerEngine.GameEntities.CommonItems;

namespace LazyWizardGuide.Game.Locations.Outside.Items;

public class PostBox : Cupboard
{
    public PostBox(string internalId) : base(internalId)
    {
    }
}
