using System;
using System.Collections.Generic;
using Belmera.Common.Triggers;
using Belmera.Game.Resources;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// A level's settings: the resources it counts itself, from their starting counts, and the
    /// conditions that win it.
    /// </summary>
    public class LevelConfig : ScriptableObject
    {
        [SerializeField] private List<ResourceValue> onLevelResources;
        [SerializeField] private List<LevelCondition> winConditions;

        public IEnumerable<ResourceValue> OnLevelResources => onLevelResources;

        public IEnumerable<LevelCondition> WinConditions => winConditions;
    }

    /// <summary>
    /// Progresses by one each time its trigger fires, up to the needed count.
    /// </summary>
    [Serializable]
    public class LevelCondition
    {
        [SerializeField] private BaseTrigger trigger;
        [SerializeField] private int neededCount = 1;
        [SerializeField] private Sprite sprite;

        public BaseTrigger Trigger => trigger;

        public int NeededCount => neededCount;

        public Sprite Sprite => sprite;

        public int CurrentCount { get; internal set; }
    }

    public class LevelConditionEvent
    {
        public LevelConditionEvent(LevelCondition target)
        {
            Target = target;
        }

        public LevelCondition Target { get; }
    }

    public enum LevelEventType
    {
        UnitScored,
    }

    public class LevelEvent : Belmera.Common.Events.GameEvent<LevelEventType, Level>
    {
        public LevelEvent(LevelEventType eventSubtype, Level target) : base(eventSubtype, target)
        {
        }
    }
}
