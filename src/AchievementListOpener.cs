/*
 * Collects the achievement id of each configured view in list order and passes them to the
 * achievement list, so view order sets row order.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementListOpener : MonoBehaviour
{
    [SerializeField] private List<AchievementView> achievementViews;
    [SerializeField] private AchievementList AchievementList;

    public void ShowList()
    {
        List<Achievements> sendAchievements = new List<Achievements>();

        foreach (var achievementView in achievementViews)
        {
            sendAchievements.Add(achievementView.Achievement);
        }
        
        AchievementList.Show(sendAchievements);
    }
}
