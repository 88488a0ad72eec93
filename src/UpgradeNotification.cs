/*
 * Responds to charm level changes by comparing the count from GetLevelResults(0) on the active
 * profile against two charm thresholds. At 30 or more levels the charm level must be at least 3,
 * and at 40 or more it must be at least 4. If either rule fails, it shows the localized text for
 * that threshold and opens the buy-charm window. Otherwise it deactivates its own GameObject. It
 * subscribes to CharmMeter in Awake and unsubscribes in OnDestroy.
 */
using System.Collections.Generic;
using Profile;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

public class UpgradeNotification : MonoBehaviour
{
    [SerializeField]
    private GameObject windowBuyCharm;
    [SerializeField]
    private TextMeshProUGUI text = null;
    [SerializeField]
    private List<EquipItem> equipItems = null;
    [SerializeField]
    private Resource stars = null;
    [SerializeField]
    private string lvl30Key;
    [SerializeField]
    private string lvl40Key;


    private int currentLevel;
    private int charmLevel;

    private void Awake()
    {
        CharmMeter.UpdateCharmLevelHandler += OnCharmLevelUpdated;
    }

    private void OnCharmLevelUpdated(int charmLevel)
    {
        currentLevel = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<CleopatraPlayerProfile>().GetLevelResults(0).Count;
        this.charmLevel = charmLevel;
        var txt = string.Empty;

        // True when neither threshold is broken: 35 levels with charm 3 hides the notification,
        // while 35 levels with charm 2 falls through and shows it.
        if ((currentLevel < 30 || charmLevel >= 3) && (currentLevel < 40 || charmLevel >= 4))
        {
            HideButton();
            return;
        }
        if (currentLevel >= 30 && charmLevel < 3)
        {
            txt = SceneSingleton<LocalizationManager>.Instance.GetString(lvl30Key);
        }
        // Checked after the 30-level case, so at 45 levels with charm 2 the 40-level text replaces
        // the 30-level text.
        if (currentLevel >= 40 && charmLevel < 4)
        {
            txt = SceneSingleton<LocalizationManager>.Instance.GetString(lvl40Key);
        }
        text.SetText(txt);
        ShowWindow();
    }

    public void HideButton()
    {
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void ShowWindow()
    {
        windowBuyCharm.SetActive(true); 
    }

    private void OnDestroy()
    {
        CharmMeter.UpdateCharmLevelHandler -= OnCharmLevelUpdated;
    }
}
