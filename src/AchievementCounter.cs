/*
 * Watches gameplay events for one level, records achievements in the active player profile, and
 * hands the ones earned in this run to the achievement windows when the level ends. Start caches
 * the profile and level config and subscribes to the event manager and to static handlers. Task,
 * bonus, charm, hidden-object and level events update counters and may complete achievements at
 * once, while OnLevelCompleted checks the end-of-level conditions. Every completion goes through
 * CompleteAchievement, which skips keys already stored and fills a queue that is later passed to
 * AchievementWindowsController.
 */
using System.Collections.Generic;
using System.Linq;
using Level;
using Level.Bonuses;
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AchievementCounter : MonoBehaviour
{
    [SerializeField] private RewardTable rewardTable;
    
    [Space(10)]
    [SerializeField] private List<Task> bridgeTasks;

    [SerializeField] private Task cesarTask;

    [SerializeField] private Task leverLevel13Task;

    [SerializeField] private List<Task> leverLevel10Tasks;
    
    [SerializeField] private Resource treasureLvl18Resource;

    /// <summary>
    /// Keys earned during this component's life, in order; the same queue object is handed to
    /// AchievementWindowsController, which dequeues from it.
    /// </summary>
    private Queue<string> completedAchievements;

    private CleopatraPlayerProfile profile;

    private CleopatraLevelConfig levelConfig;

    /// <summary>
    /// Task-completion counts for this component's life; they start at zero and are read only in
    /// OnLevelCompleted.
    /// </summary>
    private int cesarUsedCounter;
    private int leverUsedLvl13;
    private int leverUsedLvl10;

    private void Start()
    {
        profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        // Null-conditional, so levelConfig stays null when no level exists, while the handlers
        // that read LevelNum need it set.
        levelConfig = Belmera.Game.Level.Level.Instance?.LevelConfig as CleopatraLevelConfig;
        completedAchievements = new Queue<string>();

        // Each subscription here has a matching removal in OnDestroy.
        EventManager.Instance.AddEventListener<BonusButtonEvent>(OnBonusEvent);
        EventManager.Instance.AddEventListener<TaskInQueueEvent>(OnTaskEvent);
        EventManager.Instance.AddEventListener<LevelEvent>(OnLevelEvent);
        MetaObject.HiddenObjectFoundHandler += OnObjectFound;
        CleopatraLevel.LevelCompletedHandler += OnLevelCompleted;
        CharmMeter.UpdateCharmLevelHandler += OnCharmChanged;
    }

    private void OnLevelEvent(LevelEvent obj)
    {
        string currentLevel = levelConfig.LevelNum;
        
        // Fires on a scored unit in any mode other than Normal while on level "2".
        if (obj.EventSubtype == LevelEventType.UnitScored && profile.GameMode != GameMode.Normal &&
            currentLevel == "2")
        {
            CompleteAchievement(Achievements.LEVEL_2_SECOND_ENDING.ToString());
        }
    }

    private void OnCharmChanged(int charmLvl)
    {
        // Any update at 5 or above tries the key; repeats are absorbed by the completed check in
        // CompleteAchievement.
        if (charmLvl >= 5)
        {
            CompleteAchievement(Achievements.CHARM_LEVEL_5.ToString());
        }
    }

    private void OnLevelCompleted(int starsCount)
    {
        // Fetched again instead of using the profile cached in Start, so the checks below read the
        // profile that is active now.
        profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        
        bool isHardMode = false;

        // In Normal mode the stars value is forced to 3, both for the checks below and for the
        // windows controller, whatever the caller passed.
        if (profile.GameMode == GameMode.Normal)
        {
            starsCount = 3;
        }

        if (profile.GameMode == GameMode.Hard)
        {
            isHardMode = true;
        }

        string currentLevel = levelConfig.LevelNum;
        string sceneName = SceneManager.GetActiveScene().name;

        if (levelConfig.IsBonus)
        {
            profile.CompletedBonusLevels++;
        }

        if (isHardMode)
        {
            // HardLevelsComplete is incremented in LevelResultCalculator.CalculateStarsCount on
            // hard runs under FourStarsTime; exact equality means these fire only while the count
            // is 1 or 20.
            if (profile.HardLevelsComplete == 1)
            {
                CompleteAchievement(Achievements.THREE_STARS_LEVEL_COMPLETE_1_HARD.ToString());
            }

            if (profile.HardLevelsComplete == 20)
            {
                CompleteAchievement(Achievements.THREE_STARS_LEVEL_COMPLETE_20_HARD.ToString());
            }
        }

        if (isHardMode)
        {
            if (currentLevel == "15" && starsCount >= 4)
            {
                CompleteAchievement(Achievements.LEVEL_15_THREE_STARS_HARD.ToString());
            }

            if (currentLevel == "50" && starsCount >= 4)
            {
                CompleteAchievement(Achievements.LEVEL_50_THREE_STARS_HARD.ToString());
            }
        }

        // Exact-count checks: each fires only while the count for argument 3 equals its threshold,
        // so at 16 the 15 key is not tried here.
        if (profile.GetLevelResults(3).Count() == 15) CompleteAchievement(Achievements.THREE_STARS_LEVEL_COMPLETE_15.ToString());
        if (profile.GetLevelResults(3).Count() == 30) CompleteAchievement(Achievements.THREE_STARS_LEVEL_COMPLETE_30.ToString());
        if (profile.GetLevelResults(3).Count() == 35) CompleteAchievement(Achievements.THREE_STARS_LEVEL_COMPLETE_35.ToString());
        
        if (currentLevel == "7")
            CompleteAchievement(Achievements.LEVEL_7_SECOND_ENDING.ToString());
            
        if (currentLevel == "20" && starsCount >= 3)
            CompleteAchievement(Achievements.LEVEL_20_THREE_STARS.ToString());

        // Requires exactly one completion of cesarTask during this component's life; zero or two
        // completions both miss.
        if (currentLevel == "40" && cesarUsedCounter == 1)
            CompleteAchievement(Achievements.LEVEL_40_CATCH_CESAR.ToString());

        // Passes with at most three lever-task completions, zero included.
        if (currentLevel == "13" && leverUsedLvl13 <= 3)
            CompleteAchievement(Achievements.LEVEL_13_FIRST_TRY.ToString());
        
        if (currentLevel == "10" && leverUsedLvl10 <= 3)
            CompleteAchievement(Achievements.LEVEL_10_FIRST_TRY.ToString());

        if (currentLevel == "18" && ResourceMarket.HaveResource(treasureLvl18Resource, 3))
            CompleteAchievement(Achievements.LEVEL_18_SECOND_ENDING.ToString());

        // Read from Level.Instance directly rather than from the cached levelConfig.
        CleopatraLevelConfig cleopatraConfig = Belmera.Game.Level.Level.Instance.LevelConfig as CleopatraLevelConfig;
        float timeInLevel = Belmera.Game.Level.Level.Instance.CurrentLevelTime;

        // The developer-record count is checked only when the run time is below DeveloperTime, and
        // it fires only at exactly 5.
        if (cleopatraConfig.DeveloperTime > timeInLevel)
        {
            if (profile.GetLevelResults(5).Count() == 5) CompleteAchievement(Achievements.DEVELOPER_RECORD_5.ToString());
        }

        if (profile.GetAchievementsCount() == 5)
        {
            CompleteAchievement(Achievements.ACHIEVEMENTS_5.ToString());
        }

        // Re-selects the active profile by its own player name after all achievement writes are
        // done.
        ProfileManager.Instance.SetActiveProfile<CleopatraPlayerProfile>(
            ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>().PlayerName);

        // Hands over the same queue, so the controller drains it window by window; starsCount here
        // is the possibly overridden value.
        Object.FindObjectOfType<AchievementWindowsController>().ShowAchievements(completedAchievements, starsCount);
    }

    private void OnObjectFound(int count)
    {
        if (count == 10)
        {
            CompleteAchievement(Achievements.HIDDEN_OBJECTS_10.ToString());
        }
    }

    private void OnTaskEvent(TaskInQueueEvent obj)
    {
        if (obj.EventSubtype != TaskManagerEventType.TaskCompleted)
        {
            return;
        }

        // The counter lives on the profile, not on this component, so the 10 threshold counts
        // restores kept in that profile.
        if (bridgeTasks.Contains(obj.Target.Task))
        {
            profile.BridgesRestores++;

            if (profile.BridgesRestores == 10)
            {
                CompleteAchievement(Achievements.BRIDGES_10.ToString());
            }
        }

        if (obj.Target.Task == cesarTask)
        {
            cesarUsedCounter++;
        }

        if (obj.Target.Task == leverLevel13Task)
        {
            leverUsedLvl13++;
        }
        
        if (leverLevel10Tasks.Contains(obj.Target.Task))
        {
            leverUsedLvl10++;
        }
    }

    private void OnBonusEvent(BonusButtonEvent obj)
    {
        if (obj.EventSubtype == BonusButtonEventType.Pouch)
        {
            profile.BonusesUsed++;

            if (profile.BonusesUsed == 10)
            {
                CompleteAchievement(Achievements.USE_BONUS_10.ToString());
            }
        }
    }

    /// <summary>
    /// Worked case: with four stored achievements, completing a fifth makes the count 5, so
    /// ACHIEVEMENTS_5 is queued too; that recursive call raises the count to 6 and stops. If
    /// ACHIEVEMENTS_5 is already stored, the completed check returns at once.
    /// </summary>
    private void CompleteAchievement(string key)
    {
        // This check uses the cached profile, before the active one is fetched below.
        if (profile.IsAchievementComplete(key))
        {
            return;
        }

        profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();

        completedAchievements.Enqueue(key);
        profile.CompleteAchievement(key);

        Debug.Log($"Achievement {key} completed!");

        if (profile.GetAchievementsCount() == 5)
        {
            CompleteAchievement(Achievements.ACHIEVEMENTS_5.ToString());
        }
    }

    /// <summary>
    /// The static handlers would otherwise keep invoking this component after it is destroyed; the
    /// null-conditional calls tolerate an event manager that is already gone.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<BonusButtonEvent>(OnBonusEvent);
        EventManager.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskEvent);
        EventManager.Instance?.RemoveEventListener<LevelEvent>(OnLevelEvent);
        MetaObject.HiddenObjectFoundHandler -= OnObjectFound;
        CleopatraLevel.LevelCompletedHandler -= OnLevelCompleted;
        CharmMeter.UpdateCharmLevelHandler -= OnCharmChanged;
    }
}
