/*
 * Turns the finished level's time into a star count, updates the saved level result and pays out
 * currency. CalculateStarsCount picks the count by game mode, marks the result complete and adds
 * one "ExtraStars" for a 5. When the count beats the stored best, it adds the gain to "Stars",
 * with each side capped at 3.
 */
using Level;
using Belmera.Common;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelResultCalculator
{
    /// <summary>
    /// Normal mode treats time as float.MaxValue for the thresholds, so it scores 3, or 5 when the
    /// level time beats the developer record.
    /// </summary>
    public static int CalculateStarsCount()
    {
        var levelConfig = (CleopatraLevelConfig)Belmera.Game.Level.Level.Instance.LevelConfig;
        var profile = ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>();
        
         
        var time = profile.GameMode == GameMode.Normal ? float.MaxValue : Belmera.Game.Level.Level.Instance.CurrentLevelTime;
        var count = 3;

        // Hard runs under FourStarsTime raise HardLevelsComplete, which AchievementCounter reads.
        if (profile.GameMode == GameMode.Hard && time < levelConfig.FourStarsTime)
        {
            profile.HardLevelsComplete++;
        }

        if (time < levelConfig.DeveloperTime)
        {
            count = 5; 
        }
        else if (profile.GameMode == GameMode.Hard)
        {
            // Hard mode has no one-to-three range: 4 below FourStarsTime, otherwise 0.
            count = time >= levelConfig.FourStarsTime ? 0 : 4;
        }
        else
        {
            // Each threshold exceeded removes one star; e.g. a time above ThreeStarsTime and
            // TwoStarsTime but not OneStarTime gives 1.
            if (time > levelConfig.ThreeStarsTime)
                count--;

            if (time > levelConfig.TwoStarsTime)
                count--;

            if (time > levelConfig.OneStarTime)
                count--;
        }

        if (profile.GameMode == GameMode.Normal)
        {
            count = Belmera.Game.Level.Level.Instance.CurrentLevelTime < levelConfig.DeveloperTime ? 5 : 3;
        }
        
        var result = ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>()
            .GetLevelResult(SceneManager.GetActiveScene().name);

        result.Complete = true;

        if (count == 5)
        {
            // ExtraStars is granted on every 5-star finish, even when 5 was already stored.
            GiveExtraStars();
        }

        // Worked case: a stored 2 and a new 5 pay 3 - 2 = 1 and store 5; a stored 3 and a new 5
        // pay nothing but still store 5.
        if (result.StarsCount < count)
        {
            GiveMoney(Mathf.Clamp(count, 0, 3) - Mathf.Clamp(result.StarsCount, 0, 3));
            result.StarsCount = count;
        }
        
        return count;
    }
    
    static void GiveMoney(int count)
    {
        var profile = ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>();
        var currentCount = profile.GetPersistentResourceCount("Stars");
        profile.SavePersistentResourceCount("Stars",currentCount + count);

        if (Cheats.Enabled)
        {
            Debug.LogError($"U get {count} money!");
        }
    }
    
    static void GiveExtraStars()
    {
        var profile = ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>();
        var currentCount = profile.GetPersistentResourceCount("ExtraStars");
        profile.SavePersistentResourceCount("ExtraStars",currentCount + 1);

        if (Cheats.Enabled)
        {
            Debug.LogError("U get 1 ExtraStars!");
        }
    }
}
