/*
 * A door whose unlock, unlock-with and open run the normal Door behaviour only after the gargoyle
 * reports the runes disabled. Before that, each defers to EntranceHall.TriesToLeave for the
 * refusal text and returns true. Because of that call, the text shown depends on whether the
 * player stands in EntranceHall.
 */
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Groundfloor.Items;

public class MainEntrance : Door
{
    public MainEntrance(string internalId) : base(internalId)
    {
    }

    protected override bool OnUnlock()
    {
        if (GameState.Find<EntranceHallGargoyle>().AreRunesDisabled)
        {
            return base.OnUnlock();
        }
        GameState.Find<EntranceHall>().TriesToLeave();
        return true;
    }

    protected override bool OnUnlockWith(Item withObject)
    {
        if (GameState.Find<EntranceHallGargoyle>().AreRunesDisabled)
        {
            return base.OnUnlockWith(withObject);
        }
        GameState.Find<EntranceHall>().TriesToLeave();
        return true;
    }

    protected override bool OnOpen()
    {
        if (GameState.Find<EntranceHallGargoyle>().AreRunesDisabled)
        {
            return base.OnOpen();
        }
        GameState.Find<EntranceHall>().TriesToLeave();
        return true;
    }
}
