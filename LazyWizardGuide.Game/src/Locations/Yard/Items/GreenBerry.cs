/*
 * Magical herb item that adds nothing to its base class. Its constructor only passes the internal
 * id through.
 */
using LazyWizardGuide.Game.Spells;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary.DSL;

namespace LazyWizardGuide.Game.Locations.Yard.Items;

public class GreenBerry : MagicalHerb
{
    public GreenBerry(string internalId) : base(internalId)
    {
    }
}
