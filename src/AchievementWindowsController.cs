/*
 * Shows queued achievement windows one at a time and then the win menu. ShowAchievements
 * subscribes NextWindow to the window's close event; each close dequeues the next key, and an
 * empty queue shows WinMenu with the stored stars.
 */
using System.Collections.Generic;
using Level;
using UnityEngine;

public class AchievementWindowsController : MonoBehaviour
{
    [SerializeField] private AchievementWindow window;

    private Queue<string> achievements;

    private int starsCount;
    
    public void ShowAchievements(Queue<string> achievements, int starsCount)
    {

        this.achievements = achievements;
        this.starsCount = starsCount;
        AchievementWindow.CloseHandler += NextWindow;

        NextWindow();
    }

    public void NextWindow()
    {
        if (achievements.Count > 0)
        {
            window.Show(achievements.Dequeue());

            return;
        }

        FindObjectOfType<WinMenu>()?.Show(starsCount);
        // Unsubscribing before window.Close matters, because Close raises CloseHandler, which
        // would call NextWindow again.
        AchievementWindow.CloseHandler -= NextWindow;
        window.Close();
    }

    private void OnDestroy()
    {
        AchievementWindow.CloseHandler -= NextWindow;
    }
}
