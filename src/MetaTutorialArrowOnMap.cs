/*
 * Shows the map tutorial arrow and its dialog only for a profile with nothing equipped, a tutorial
 * counter above zero and enough Stars for firstItem. While they are shown, the map is locked.
 */
using System;
using System.Linq;
using Map;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

public class MetaTutorialArrowOnMap : MonoBehaviour
{
    [SerializeField]
    private EquipItem firstItem;
    [SerializeField]
    private GameObject dialog;
    private bool isActive;
    public bool IsActive
    {
        get { return isActive; }
        set { isActive = value; }
    }

    private void Awake()
    {
        CleopatraPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        // Stars are truncated before the compare, so 7.9 stars against a price of 8 keeps the
        // arrow hidden.
        IsActive = profile.Equip.Count() == 0 && profile.GetPersistentResourceCount("tutorial") > 0 && (int)profile.GetPersistentResourceCount("Stars") >= firstItem.Price;
        gameObject.SetActive(IsActive);
        dialog.SetActive(IsActive);

        if (IsActive)
        {
            FindObjectOfType<Map.Map>().Lock();
        }
    }
}
