/*
 * Container variants that swap the default InContainer flag for OnContainer or UnderContainer,
 * which changes where added items are placed and how contents are described. UnderContainer also
 * returns false from CanMoveObjectIntoContainer for every container and location.
 */
using System;
using Newtonsoft.Json;

namespace StorytellerEngine.GameEntities
{
    public class OnContainer : Container
    {
        public OnContainer(string? internalId): base(internalId)
        {
            Flags &= ~ItemFlags.InContainer;
            Flags |= ItemFlags.OnContainer;
        }
    }

    public class UnderContainer : Container
    {
        public UnderContainer(string? internalId) : base(internalId)
        {
            Flags &= ~ItemFlags.InContainer;
            Flags |= ItemFlags.UnderContainer;
        }

        protected override bool CanMoveObjectIntoContainer(Container container, ItemState containedLocation)
        {
            return false;
        }
    }

}
