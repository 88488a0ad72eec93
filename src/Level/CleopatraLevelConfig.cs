/*
 * Serialized settings of a level, read-only: its number as text, whether it is a bonus level, and
 * one time per star count, from the developer's time down to one star.
 */
using UnityEngine;

namespace Level
{
    /// <summary>
    /// The game's level settings: its number and the times that the stars are measured against.
    /// </summary>
    public class CleopatraLevelConfig : Belmera.Game.Level.LevelConfig
    {
        [SerializeField] private string levelNum;
        [SerializeField] private bool isBonus;
        /// <summary>
        /// Nothing here checks that these times are ordered. They are read exactly as they were set
        /// in the asset.
        /// </summary>
        [SerializeField] private float developerTime;
        [SerializeField] private float fourStarsTime;
        [SerializeField] private float threeStarsTime;
        [SerializeField] private float twoStarsTime;
        [SerializeField] private float oneStarTime;

        public string LevelNum => levelNum;

        public bool IsBonus => isBonus;

        public float DeveloperTime => developerTime;

        public float FourStarsTime => fourStarsTime;

        public float ThreeStarsTime => threeStarsTime;

        public float TwoStarsTime => twoStarsTime;

        public float OneStarTime => oneStarTime;
    }
}
