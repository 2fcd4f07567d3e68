/*
 * A MagicalHerb whose indefinite description, ADesc, is replaced by the result of
 * GetShortDescription. Wherever ADesc is shown, the text comes from that method instead of the
 * base form.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;
using LazyWizardGuide.Game.Locations.Dungeons.Items;
using LazyWizardGuide.Game.Locations.Groundfloor.Actors;
using LazyWizardGuide.Game.Locations.Groundfloor.Items;
using LazyWizardGuide.Game.Locations.Secondfloor.Items;
using LazyWizardGuide.Game.Locations.Yard.Items;
using LazyWizardGuide.Game.Spells;

namespace LazyWizardGuide.Game.Locations.InvisibleForest.Items;

public class NightMoss : MagicalHerb
{
    public NightMoss(string internalId) : base(internalId)
    {
    }

    public override string ADesc => GetShortDescription();

}
