/*
 * Marks one achievement on screen: on enable it swaps in the unlocked sprite if the active profile
 * has the achievement, and pointer enter and exit show and hide the shared tooltip.
 */
using Level;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AchievementView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Achievements achievement;

    [SerializeField] private Sprite unlockedSprite;

    public Achievements Achievement => achievement;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Tooltip.Instance.Show(Achievement, gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Tooltip.Instance.ForceHide();
    }

    private void OnEnable()
    {
        var profile = ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>();

        // The sprite is only ever set to the unlocked one; nothing here switches it back.
        if (profile.IsAchievementComplete(Achievement.ToString()))
        {
            GetComponent<Image>().sprite = unlockedSprite;
        }
    }

    private void Start()
    {

    }
}
