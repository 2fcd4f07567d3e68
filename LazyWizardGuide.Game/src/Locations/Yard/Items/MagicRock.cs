/*
 * Item that breaks the magic window when used on it or with it, passing itself to BreakMagicWindow
 * as the tool; any other target gets the base item handling.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Yard.Items;

public class MagicRock : Item
{
    public MagicRock(string internalId) : base(internalId)
    {
    }

    protected override bool OnUseOn(Item indirectObject)
    {
        if (indirectObject is Secondfloor.Items.MagicWindow magicWindow)
        {
            magicWindow.BreakMagicWindow(this);
            return true;
        }
        return base.OnUseOn(indirectObject);
    }

    protected override bool OnUseWith(Item indirectObject)
    {
        if (indirectObject is Secondfloor.Items.MagicWindow magicWindow)
        {
            magicWindow.BreakMagicWindow(this);
            return true;
        }

        return base.OnUseWith(indirectObject);
    }
}
