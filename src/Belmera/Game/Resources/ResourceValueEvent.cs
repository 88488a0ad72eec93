using Belmera.Common.Events;

namespace Belmera.Game.Resources
{
    public enum ResourceValueEventType
    {
        /// <summary>A count changed through the level.</summary>
        ChangeCount,
        Changed = ChangeCount,
        ResourceLevelModified = ChangeCount,

        /// <summary>A persistent resource changed outside a level.</summary>
        VALUE,
    }

    public class ResourceValueEvent : GameEvent<ResourceValueEventType, ResourceValue>
    {
        public ResourceValueEvent(ResourceValueEventType eventSubtype, ResourceValue target) : base(eventSubtype, target)
        {
        }
    }
}
