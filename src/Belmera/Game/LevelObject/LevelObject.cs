using System;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components;
using UnityEngine;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// An object of the level with a named state. Every state set, even to the same name, plays the
    /// state on the animator and raises a LevelObjectEvent.
    /// </summary>
    public class LevelObject : MonoBehaviour
    {
        [SerializeField] private string initialState;
        [SerializeField] private List<LevelObjectState> states;

        private LevelObjectState currentState;
        private Animator animator;

        public LevelObjectState CurrentState => currentState;

        public string CurrentStateName
        {
            get => currentState?.Name;
            set => SetState(value);
        }

        /// <summary>
        /// Its own animator, or the one its IAnimatorProvider gives, until SetAnimator replaces it.
        /// </summary>
        private Animator Animator
        {
            get
            {
                if (animator == null)
                {
                    animator = GetComponent<IAnimatorProvider>()?.GetAnimator() ?? GetComponent<Animator>();
                }
                return animator;
            }
        }

        private void Awake()
        {
            if (!string.IsNullOrEmpty(initialState))
            {
                currentState = Find(initialState);
                Animator?.Play(currentState.AnimatorStateName);
            }
        }

        public void SetState(string stateName)
        {
            currentState = Find(stateName);
            Animator?.Play(currentState.AnimatorStateName);
            EventManager.Instance.DispatchEvent(new LevelObjectEvent(LevelObjectEventType.StateSet, this));
        }

        public void SetAnimator(Animator animator)
        {
            this.animator = animator;
        }

        /// <summary>
        /// A state not configured plays the animator state of the same name.
        /// </summary>
        private LevelObjectState Find(string stateName)
        {
            return states.Find(s => s.Name == stateName) ?? new LevelObjectState(stateName);
        }
    }

    [Serializable]
    public class LevelObjectState
    {
        [SerializeField] private string name;
        [SerializeField] private string animatorStateName;

        public LevelObjectState()
        {
        }

        public LevelObjectState(string name)
        {
            this.name = name;
        }

        public string Name => name;

        public string AnimatorStateName => string.IsNullOrEmpty(animatorStateName) ? name : animatorStateName;
    }

    public enum LevelObjectEventType
    {
        StateSet,
        STATE_SET = StateSet,
        StateChanged = StateSet,
        Behavior = StateSet,
    }

    public class LevelObjectEvent : GameEvent<LevelObjectEventType, LevelObject>
    {
        public LevelObjectEvent(LevelObjectEventType eventSubtype, LevelObject target) : base(eventSubtype, target)
        {
        }
    }

    /// <summary>
    /// Sets its object's state, for scene events.
    /// </summary>
    public class LevelObjectPublicSetter : MonoBehaviour
    {
        public void SetState(string stateName)
        {
            GetComponent<LevelObject>().SetState(stateName);
        }
    }
}

namespace Belmera.Game.LevelObject.Components
{
    /// <summary>
    /// Gives a level object the animator to play its states on.
    /// </summary>
    public interface IAnimatorProvider
    {
        Animator GetAnimator();
    }
}
