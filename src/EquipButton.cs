using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button of one item in its part's group. A click on a bought item makes it the one worn.
/// </summary>
public class EquipButton : MonoBehaviour
{
    [SerializeField] private EquipItem equipItem;
    [SerializeField] private EquipButtonGroup group;
    [SerializeField] private GameObject selectedMark;

    public EquipItem EquipItem => equipItem;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void SetSelected()
    {
        selectedMark.SetActive(true);
    }

    public void SetUnselected()
    {
        selectedMark.SetActive(false);
    }

    private void OnClick()
    {
        if (!equipItem.IsBought)
        {
            return;
        }
        if (group.CurrentEquipItem)
        {
            group.CurrentEquipItem.UnSelect();
        }
        equipItem.Select();
        ShopWindow.ItemSelectedHandler?.Invoke(equipItem);
    }
}
