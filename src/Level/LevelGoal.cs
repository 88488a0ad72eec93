using System;
using UnityEngine;

namespace Level
{
    /// <summary>
    /// A win condition with the localization key of its description.
    /// </summary>
    [Serializable]
    public class LevelGoal : Belmera.Game.Level.LevelCondition
    {
        [SerializeField] private string goalDescription;

        public string GoalDescription => goalDescription;
    }
}
