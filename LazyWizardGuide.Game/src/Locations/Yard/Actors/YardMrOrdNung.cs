/*
 * Lets this actor be described by its short description alone, and records the Tried_FindSpell
 * flag when it gets a Magnet event, passing all other events to the base Actor.
 */
using StorytellerEngine.GameEntities;
using StorytellerEngine.Utils;
using LazyWizardGuide.Game.Spells;

namespace LazyWizardGuide.Game.Locations.Yard.Actors;
public class YardMrOrdNung : Actor
{
    public YardMrOrdNung(string internalId) : base(internalId)
    {
    }
    /// <summary>
    /// The short description is returned as is, with no article added, so sentences that use
    /// TheDesc print the name directly.
    /// </summary>
    public override string? TheDesc
    {
        get
        {
            return ShortDescription;
        }
    }

    protected override void OnEvent(string name)
    {
        if (name == "Magnet")
        {
            base.GameState!.SetGameFlag("Tried_FindSpell");
        }
        else
        {
            base.OnEvent(name);
        }
    }

    public override void OnIdle()
    {
        base.OnIdle();
    }
}
