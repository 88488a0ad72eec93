using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Profiles;

namespace Profile
{
    /// <summary>
    /// The player's progress: persistent resources by name, level results by level name, completed
    /// achievements, the item worn per part, the counters and the game mode.
    /// </summary>
    public class CleopatraPlayerProfile : PlayerProfile
    {
        public Dictionary<string, float> PersistentResources { get; set; } = new Dictionary<string, float>();

        public Dictionary<string, LevelResult> LevelResults { get; set; } = new Dictionary<string, LevelResult>();

        public List<string> CompletedAchievements { get; set; } = new List<string>();

        public Dictionary<EquipPart, string> Equip { get; set; } = new Dictionary<EquipPart, string>();

        public int BonusesUsed { get; set; }

        public int BridgesRestores { get; set; }

        public int CompletedBonusLevels { get; set; }

        public int HardLevelsComplete { get; set; }

        /// <summary>
        /// One of the GameMode constants.
        /// </summary>
        public int GameMode { get; set; }

        public float GetPersistentResourceCount(string resourceName)
        {
            return PersistentResources.TryGetValue(resourceName, out var count) ? count : 0;
        }

        public void SavePersistentResourceCount(string resourceName, float count)
        {
            PersistentResources[resourceName] = count;
        }

        /// <summary>
        /// How many persistent resources whose names start with the prefix are above zero.
        /// </summary>
        public int GetPersistentResourcesCount(string prefix)
        {
            return PersistentResources.Count(r => r.Key.StartsWith(prefix, System.StringComparison.Ordinal) && r.Value > 0);
        }

        /// <summary>
        /// The level's result, created and kept on first request.
        /// </summary>
        public LevelResult GetLevelResult(string levelName)
        {
            if (!LevelResults.TryGetValue(levelName, out var result))
            {
                LevelResults[levelName] = result = new LevelResult { LevelName = levelName };
            }
            return result;
        }

        /// <summary>
        /// Completed levels with at least minStars stars.
        /// </summary>
        public List<LevelResult> GetLevelResults(int minStars)
        {
            return LevelResults.Values.Where(r => r.Complete && r.StarsCount >= minStars).ToList();
        }

        public bool IsAchievementComplete(string key)
        {
            return CompletedAchievements.Contains(key);
        }

        public void CompleteAchievement(string key)
        {
            if (!IsAchievementComplete(key))
            {
                CompletedAchievements.Add(key);
            }
        }

        public int GetAchievementsCount()
        {
            return CompletedAchievements.Count;
        }
    }
}
