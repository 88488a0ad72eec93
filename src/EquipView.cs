/*
 * Shows or hides one item's visual as a GameObject. At Start it stays active only if the profile
 * has this item equipped for its part. When the part has no entry, it stays active only if the
 * item's Set is Empty. After that, every EquipItem.SelectHandler raise for the same part turns on
 * the selected item and turns this one off.
 */
using Profile;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

public class EquipView : MonoBehaviour
{
    [SerializeField]
    private EquipItem item;


    public EquipItem Item
    {
        get { return item; }
        set { item = value; }
    }


    #region Start/Stop Logic
    private void Awake()
    {
        EquipItem.SelectHandler += OnItemSelected;
    }

    private void Start()
    {
        gameObject.SetActive(LoadSelectedItem());
    }
    #endregion

    private void OnItemSelected(EquipItem selectedItem)
    {
        if (selectedItem.Part == Item.Part)
        {
            gameObject.SetActive(Item == selectedItem);
        }
    }

    private bool LoadSelectedItem()
    {
        CleopatraPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();

        if (!profile.Equip.ContainsKey(item.Part))
        {
            // An item of Set.Empty acts as the default look shown while nothing is equipped for
            // the part.
            return Item.Set == Set.Empty;
        }

        string targetItem = profile.Equip[item.Part];

        return item.name == targetItem;
    }

    private void OnDestroy()
    {
        EquipItem.SelectHandler -= OnItemSelected;
    }
}
