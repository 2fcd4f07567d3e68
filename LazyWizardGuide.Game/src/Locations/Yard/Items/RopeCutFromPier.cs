/*
 * Marks the rope once it is cut from the pier; it adds nothing to Rope, but its own type lets Find
 * and SwapItems tell it apart from the pier rope.
 */
namespace LazyWizardGuide.Game.Locations.Yard.Items;
public class RopeCutFromPier : Rope
{
    public RopeCutFromPier(string internalId) : base(internalId)
    {
    }


}
