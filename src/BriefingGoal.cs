/*
 * Fills one briefing goal slot with the condition's sprite and localized description, adds a
 * progress count when more than one is needed, and activates the slot. Every branch casts the
 * condition to Level.LevelGoal to get its description key.
 */
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BriefingGoal : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private TextMeshProUGUI text;

    public void Show(LevelCondition levelCondition)
    {
        image.sprite = levelCondition.Sprite;
        string description;
        // A needed count above 1 shows current and needed joined by non-breaking spaces, e.g. "(1
        // / 3)", so the count cannot wrap across lines.
        if (levelCondition.NeededCount > 1)
        { 
            description = $"{SceneSingleton<LocalizationManager>.Instance.GetString(((Level.LevelGoal)levelCondition).GoalDescription)} ({levelCondition.CurrentCount}\u00A0/\u00A0{levelCondition.NeededCount})";
        }
        else
        {
            // When one is needed but a resource trigger asks for more than one unit, the trigger's
            // amount is shown instead, and the current count is fixed at 0.
            if (levelCondition.Trigger is ResourceValueTrigger resourceValueTrigger &&
                resourceValueTrigger.ResourceCount > 1)
            {
                description =
                    $"{SceneSingleton<LocalizationManager>.Instance.GetString(((Level.LevelGoal)levelCondition).GoalDescription)} (0 / {resourceValueTrigger.ResourceCount})";
            }
            else
            {
                description = SceneSingleton<LocalizationManager>.Instance.GetString(((Level.LevelGoal)levelCondition).GoalDescription);
            }
        }
        text.SetText(description);
        gameObject.SetActive(true);
    }
}
