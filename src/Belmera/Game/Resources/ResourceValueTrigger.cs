/*
 * Fires the trigger when a ChangeCount event reports this trigger's resource at or above
 * resourceCount. It hears events only between Activate and Deactivate.
 */
using Belmera.Common.Events;
using Belmera.Common.Triggers;
using UnityEngine;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// Fires whenever the level count of its resource changes to at least ResourceCount.
    /// </summary>
    public class ResourceValueTrigger : BaseTrigger
    {
        [SerializeField] private Resource resource;
        [SerializeField] private int resourceCount;

        public int ResourceCount => resourceCount;

        public override void Activate()
        {
            EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
        }

        public override void Deactivate()
        {
            EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
        }

        private void OnResourceValueEvent(ResourceValueEvent obj)
        {
            // VALUE events, sent for changes outside a level, are skipped. A count that stays at
            // or above the threshold fires again on every change: with resourceCount 5, counts 5
            // and then 7 fire twice.
            if (obj.EventSubtype == ResourceValueEventType.ChangeCount && obj.Target.Resource == resource &&
                obj.Target.Count >= resourceCount)
            {
                Fire();
            }
        }
    }
}
