/*
 * Fills a fixed set of list rows from a list of achievement ids and shows the panel. Row i takes
 * achievements[i], and the loop runs over the rows, so the input needs at least as many ids as
 * there are rows; extra ids are ignored.
 */
using System.Collections.Generic;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

public class AchievementList : MonoBehaviour
{
    [SerializeField] private List<AchievementInList> achievementLists;

    [SerializeField] private RewardTable rewardTable;
    
    private Dictionary<string, float> rewards;

    public void Show(List<Achievements> achievements)
    {
        rewards = rewardTable.GetDictionary();
        
        gameObject.SetActive(true);

        for (int i = 0; i < achievementLists.Count; i++)
        {
            // Completion is looked up by the enum name, the same key form AchievementCounter
            // stores.
            var complete = ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>()
                .IsAchievementComplete(achievements[i].ToString());

            achievementLists[i].Show(complete,
                LocalizationManager.Instance.GetString(achievements[i].ToString())
                );
        }
    }
}
