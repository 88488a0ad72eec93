/*
 * Popup naming one achievement by its localized key; Close raises the static CloseHandler before
 * closing, which AchievementWindowsController uses to show the next window.
 */
using System;
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

public class AchievementWindow : Window
{
    public static Action CloseHandler;
    
    [SerializeField] private TextMeshProUGUI title;

    public void Show(string achievementKey)
    {
        title.SetText(LocalizationManager.Instance.GetString(achievementKey));
        Show();
    }

    public override void Show()
    {
        base.Show();
        gameObject.GetComponent<Animator>()?.Play("Show");
    }

    public override void Close()
    {
        CloseHandler?.Invoke();
        base.Close();
    }
}
