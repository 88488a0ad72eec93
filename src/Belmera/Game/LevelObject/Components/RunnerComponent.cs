/*
 * Moves a unit in a straight line toward one destination at its agent's speed. When it arrives, it
 * calls the callback that was passed to RunTo. It also holds a backpack of resources, which
 * GiveBackpack empties into the level's counts before announcing what was given. NavGraphAgent
 * only supplies the speed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Runner
{
    /// <summary>
    /// Runs in a straight line to its destination at its agent's speed, and carries a backpack of
    /// resources to the base.
    /// </summary>
    public class RunnerComponent : MonoBehaviour
    {
        private NavGraphAgent agent;
        private Animator animator;
        private Vector3? destination;
        private Action arrived;

        internal List<ResourceValue> Backpack { get; } = new List<ResourceValue>();

        /// <summary>
        /// The offset to the destination, while it has one.
        /// </summary>
        public Vector2? NextPoint => destination.HasValue ? destination.Value - transform.position : (Vector2?)null;

        public float SpeedX { get; private set; }

        public float SpeedY { get; private set; }

        private void Awake()
        {
            agent = GetComponent<NavGraphAgent>();
            animator = GetComponent<Animator>();
        }

        public void SetAnimator(Animator animator)
        {
            this.animator = animator;
        }

        internal void RunTo(Vector3 target, Action onArrived)
        {
            // A new call replaces any earlier destination and callback; the earlier callback is
            // never called.
            destination = target;
            arrived = onArrived;
        }

        private void Update()
        {
            if (!destination.HasValue)
            {
                return;
            }
            var offset = destination.Value - transform.position;
            // The offset scaled to a length equal to the speed, in units per second.
            var velocity = offset.magnitude > 0 ? offset * (agent.Speed / offset.magnitude) : Vector3.zero;
            // The unit snaps to the destination once it is within one frame's step. At speed 2
            // with 0.5 s frames, going from 0 to 4 steps to 1, 2 and 3, then snaps to 4.
            bool there = offset.magnitude <= agent.Speed * Time.deltaTime;
            transform.position = there ? destination.Value : transform.position + velocity * Time.deltaTime;
            SpeedX = there ? 0 : velocity.x;
            SpeedY = there ? 0 : velocity.y;
            // An animator is optional; without one, only the position and speeds are updated.
            if (animator)
            {
                animator.SetFloat("Speed", there ? 0 : agent.Speed);
            }
            if (there)
            {
                // Destination and callback are cleared before the call, so the callback can start
                // a new run without it being wiped.
                destination = null;
                var onArrived = arrived;
                arrived = null;
                onArrived?.Invoke();
            }
        }

        /// <summary>
        /// Each resource to the level, then listeners hear what was given.
        /// </summary>
        internal void GiveBackpack()
        {
            // The backpack is copied and emptied first, so each level change and the final event
            // see an empty backpack. Each ModifyResourceCount call sends its own count event.
            var given = Backpack.ToList();
            Backpack.Clear();
            given.ForEach(Level.Level.Instance.ModifyResourceCount);
            EventManager.Instance.DispatchEvent(new RunnerBackpackEvent(RunnerBackpackEventType.ResourceGiven, this, given));
        }
    }

    public enum RunnerBackpackEventType
    {
        ResourceGiven,
    }

    public class RunnerBackpackEvent : GameEvent<RunnerBackpackEventType, RunnerComponent>
    {
        public RunnerBackpackEvent(RunnerBackpackEventType eventSubtype, RunnerComponent target, IEnumerable<ResourceValue> resources)
            : base(eventSubtype, target)
        {
            Resources = resources;
        }

        public IEnumerable<ResourceValue> Resources { get; }
    }
}

namespace Belmera.Game.NavGraph
{
    /// <summary>
    /// How fast its unit moves, in units per second.
    /// </summary>
    public class NavGraphAgent : MonoBehaviour
    {
        /// <summary>
        /// Defaults to 1 unit per second.
        /// </summary>
        [SerializeField] private float speed = 1;

        public float Speed
        {
            get => speed;
            set => speed = value;
        }
    }
}
