/*
 * A Container that keeps its default flags, so held items go inside it.
 */
using Newtonsoft.Json;

namespace StorytellerEngine.GameEntities
{
    public class InContainer : Container
    {
        public InContainer(string? internalId): base(internalId)
        {
        }
    }

}
