/*
 * A single tooltip for the scene. It looks its text up by localization key, moves its panel to the
 * target's position, then shows it.
 */
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;

namespace Level
{
    /// <summary>
    /// A localized text shown at its target.
    /// </summary>
    public class Tooltip : SceneSingleton<Tooltip>
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private TextMeshProUGUI text;

        public void Show(Achievements achievement, GameObject target)
        {
            // The achievement's ToString text is used as its localization key.
            Show(achievement.ToString(), target);
        }

        public void Show(string key, GameObject target)
        {
            text.SetText(LocalizationManager.Instance.GetString(key));
            // This copies the target's world position. The panel does not follow the target if the
            // target moves later.
            panel.transform.position = target.transform.position;
            panel.SetActive(true);
        }

        public void ForceHide()
        {
            panel.SetActive(false);
        }
    }
}
