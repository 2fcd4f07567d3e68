/*
 * Marks the rope that is still tied to the pier, adding the InventoryBody item flag to what Rope
 * sets.
 */
using StorytellerEngine.GameEntities;

namespace LazyWizardGuide.Game.Locations.Yard.Items;
public class RopeTiedToPier : Rope
{
    public RopeTiedToPier(string internalId) : base(internalId)
    {
        Flags |= ItemFlags.InventoryBody;
    }
}
