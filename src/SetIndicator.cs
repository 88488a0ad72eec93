/*
 * Shows one threshold of a set's bonus. The check mark turns on when the profile counter for the
 * set name reaches needCount; EquipItem.Select and UnSelect keep that counter. The text is the
 * localized name of the bonus for that threshold, taken from the first EquipTable entry for the
 * set.
 */
using Level;
using Profile;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// хрень, отображающая бонусы сетов
/// текст бонуса рендерится из локализации
/// </summary>
public class SetIndicator : MonoBehaviour
{
    [SerializeField]
    private Sprite enabledSprite;

    [SerializeField]
    private Sprite disabledSprite;
    [SerializeField]
    private EquipTable equipTable;

    [Header("3, 4 or 5")]
    [SerializeField]
    private int needCount;

    [SerializeField]
    private TextMeshProUGUI bonusDescriptionText;
    [SerializeField]
    private GameObject checkMark;


    public void Show(Set equipSet)
    {
        CleopatraPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        int count = (int)profile.GetPersistentResourceCount(equipSet.ToString());

        checkMark.SetActive(false);
        if (count >= needCount)
        {
            checkMark.SetActive(true);
        }

        foreach (EquipSet set in equipTable.EquipSets)
        {
            string bonusDescription = string.Empty;
            if (set.Set == equipSet)
            {
                // A needCount outside 3 to 5 matches no case.
                switch (needCount)
                {
                    case 3:
                        bonusDescription = set.ThreeItems.name;
                        break;
                    case 4:
                        bonusDescription = set.FourItems.name;
                        break;
                    case 5:
                        bonusDescription = set.FiveItems.name;
                        break;
                }
                bonusDescriptionText.SetText(LocalizationManager.Instance.GetString(bonusDescription));

                // Stops at the first matching entry, so later duplicates for the same set are not
                // read.
                break;
            }
        }
    }
}
