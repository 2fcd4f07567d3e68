/*
 * Magical herb item with no behavior of its own. Its constructor only passes the internal id to
 * the base class.
 */
using LazyWizardGuide.Game.Spells;
using StorytellerEngine.GameEntities;
using StorytellerEngine.GameEntities.Abilities;
using StorytellerEngine.GameLibrary.DSL;

namespace LazyWizardGuide.Game.Locations.Yard.Items;

public class BlueMushroom : MagicalHerb
{
    public BlueMushroom(string internalId) : base(internalId)
    {
    }
}
