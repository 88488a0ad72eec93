/*
 * Runs one level. It keeps counts for the resources listed in its config and sends every other
 * resource to the active profile by name. It subscribes to its win conditions' triggers on Start
 * and counts up each condition whose trigger fires. Once every condition reaches its needed count,
 * it marks itself complete and calls OnCompleted. Level time advances only while the level is
 * started, not paused and not complete.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.Triggers;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using Profile;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// The running level: its resources, its time and its win conditions. It keeps its own counts
    /// of the resources its config lists; every other resource is the active profile's persistent
    /// resource of that name.
    /// </summary>
    public class Level : SceneSingleton<Level>
    {
        [SerializeField] private LevelConfig levelConfig;

        /// <summary>
        /// The keys are Resource asset references, and only the config's on-level resources are
        /// held here.
        /// </summary>
        private readonly Dictionary<Resource, float> resources = new Dictionary<Resource, float>();

        public LevelConfig LevelConfig => levelConfig;

        public bool Started { get; private set; }

        public bool Complete { get; private set; }

        /// <summary>
        /// The game pauses by stopping time.
        /// </summary>
        public bool Paused => Time.timeScale == 0;

        public float CurrentLevelTime { get; private set; }

        private static CleopatraPlayerProfile PlayerProfile => ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();

        protected virtual void Awake()
        {
            // If the config lists a resource twice, the later entry's count wins.
            foreach (var resourceValue in levelConfig.OnLevelResources)
            {
                resources[resourceValue.Resource] = resourceValue.Count;
            }
        }

        protected virtual void Start()
        {
            foreach (var condition in levelConfig.WinConditions)
            {
                // Counts live on the conditions of the config asset, so they are reset for every
                // run of the level.
                condition.CurrentCount = 0;
            }
            // Distinct subscribes a trigger shared by several conditions only once. A single fire
            // still advances every one of its conditions in OnTriggerFired.
            foreach (var trigger in Triggers())
            {
                trigger.Fired += OnTriggerFired;
                trigger.Activate();
            }
            // Set only after the subscriptions, so OnDestroy unsubscribes only what Start actually
            // subscribed.
            Started = true;
        }

        protected virtual void Update()
        {
            if (Started && !Paused && !Complete)
            {
                CurrentLevelTime += Time.deltaTime;
            }
        }

        public float GetResourceCount(Resource resource)
        {
            // For example, Gold in the config is read from the dictionary, while a resource not in
            // the config is read from the profile under its name.
            return resources.TryGetValue(resource, out var count) ? count : PlayerProfile.GetPersistentResourceCount(resource.name);
        }

        public void ModifyResourceCount(ResourceValue resourceValue)
        {
            ModifyResourceCount(resourceValue.Resource, resourceValue.Count);
        }

        /// <summary>
        /// Adds count (negative to take) and tells listeners the new count.
        /// </summary>
        public void ModifyResourceCount(Resource resource, float count)
        {
            float newCount = GetResourceCount(resource) + count;
            // Where the new count is stored depends on the same test that GetResourceCount used to
            // read it.
            if (resources.ContainsKey(resource))
            {
                resources[resource] = newCount;
            }
            else
            {
                PlayerProfile.SavePersistentResourceCount(resource.name, newCount);
            }
            // The event carries the new total, not the change. Adding 5 to 5 gold sends 10.
            EventManager.Instance.DispatchEvent(new ResourceValueEvent(ResourceValueEventType.ChangeCount,
                new ResourceValue { Resource = resource, Count = newCount }));
        }

        /// <summary>
        /// For scene events: a unit reached its goal.
        /// </summary>
        public void ScoreUnit()
        {
            EventManager.Instance.DispatchEvent(new LevelEvent(LevelEventType.UnitScored, this));
        }

        /// <summary>
        /// Called once, when every win condition has reached its needed count.
        /// </summary>
        protected virtual void OnCompleted()
        {
        }

        private IEnumerable<BaseTrigger> Triggers()
        {
            return levelConfig.WinConditions.Select(c => c.Trigger).Distinct();
        }

        private void OnTriggerFired(BaseTrigger trigger)
        {
            // Fires after completion are ignored, so OnCompleted runs at most once.
            if (Complete)
            {
                return;
            }
            // Only conditions on this trigger that are still short of their needed count advance,
            // so counts never pass NeededCount.
            foreach (var condition in levelConfig.WinConditions.Where(c => c.Trigger == trigger && c.CurrentCount < c.NeededCount))
            {
                condition.CurrentCount++;
                EventManager.Instance.DispatchEvent(new LevelConditionEvent(condition));
            }
            // With one condition needing 1, the first fire of its trigger makes this true and
            // completes the level.
            if (levelConfig.WinConditions.All(c => c.CurrentCount >= c.NeededCount))
            {
                // Complete is set before OnCompleted, so fires that arrive during the override are
                // already ignored.
                Complete = true;
                OnCompleted();
            }
        }

        protected virtual void OnDestroy()
        {
            if (!Started)
            {
                return;
            }
            foreach (var trigger in Triggers())
            {
                trigger.Fired -= OnTriggerFired;
                trigger.Deactivate();
            }
        }
    }
}
