/*
 * Shows the localized developer-time label followed by the time in bold as mm:ss, then activates
 * this object.
 */
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

public class BriefingDevTime : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;

    [Header("Ключ локализации")]
    [SerializeField] private string key = "UI_dev_time";

    public void Show(float developerTime)
    {
        var description = SceneSingleton<LocalizationManager>.Instance.GetString(key);
        // The fraction is dropped before splitting: 125.7 becomes 125, which gives 02:05.
        var minutes = (int)developerTime / 60;
        var seconds = (int)developerTime % 60;
        var time = minutes.ToString("00") + ":" + seconds.ToString("00");
        description += " <b>" + time + "</b>";
        text.SetText(description);
        gameObject.SetActive(true);
    }
}
