/*
 * Keeps the buttons for one equipment part in a row and shows exactly the selected one as chosen.
 * Awake subscribes to ShopWindow.ItemSelectedHandler and creates the runtime list. Start registers
 * the serialized buttons through AddToList, restores the choice stored in the profile, then raises
 * InitHandler. The first button added fixes the part, so selections for other parts are ignored.
 * SetSelected copies the item's big sprites onto the icon and raises UpdateHandler, which
 * MetaAbilityController listens to.
 */
using System.Collections;
using System.Collections.Generic;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class EquipButtonGroup : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every group; each group raises it once, at the end of its Start, and
    /// MetaAbilityController counts the raises.
    /// </summary>
    public static System.Action InitHandler;
    /// <summary>
    /// Raised after every SetSelected call, including the one LoadSelectedItem makes at startup.
    /// </summary>
    public static System.Action UpdateHandler;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private SetIcon setIcon;
    /// <summary>
    /// Filled from equipBtns in Start and through AddToList; AddToList skips a button that is
    /// already in the list.
    /// </summary>
    private List<EquipButton> equipButtons;
    [SerializeField]
    private List<EquipButton> equipBtns;
    /// <summary>
    /// Left at the enum default until the first button is added.
    /// </summary>
    private EquipPart part;
    private EquipItem currentEquipItem;

    public EquipItem CurrentEquipItem
    {
        get { return currentEquipItem; }
        set { currentEquipItem = value; }
    }

    #region Start/Stop Logic
    private void Awake()
    {
        ShopWindow.ItemSelectedHandler += OnItemSelected;

        equipButtons = new List<EquipButton>();
    }

    private IEnumerator Start()
    {
        // Start is a coroutine, so these two yields delay button registration and the InitHandler
        // raise by two frames.
        yield return null;
        yield return null;

        foreach (EquipButton b in equipBtns) { 
            AddToList (b);
        }

        LoadSelectedItem();
        InitHandler?.Invoke();
    }
    #endregion

    private void LoadSelectedItem()
    {
        CleopatraPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();

        // With no profile entry for this part nothing is selected and CurrentEquipItem stays null,
        // so GetSelectedItemSet returns Set.Empty.
        if (!profile.Equip.ContainsKey(part))
        {
            return;
        }

        string targetItem = profile.Equip[part];

        foreach (EquipButton toggle in equipButtons)
        {
            // Matches by asset name, the same string EquipItem.Select writes into
            // profile.Equip[Part].
            if (toggle.EquipItem.name == targetItem)
            {
                SetSelected(toggle);
                setIcon.SetSet(toggle.EquipItem.Set);
                break;
            }
        }
    }

    private void OnItemSelected(EquipItem obj)
    {
        if(obj.Part != part) {
            return;
        }

        foreach (EquipButton toggle in equipButtons)
        {
            // Unlike LoadSelectedItem, this compares the asset reference rather than its name.
            if (toggle.EquipItem == obj)
            {
                SetSelected(toggle);
                setIcon.SetSet(toggle.EquipItem.Set);
                break;
            }
        }
    }

    public void AddToList(EquipButton toggle)
    {
        if (equipButtons.Contains(toggle))
        {
            return;
        }

        // Only the first button sets the part; the parts of later buttons are not checked against
        // it.
        if (equipButtons.Count == 0)
        {
            part = toggle.EquipItem.Part;
        }

        equipButtons.Add(toggle);
    }

    internal void SetSelected(EquipButton toggle)
    {

        foreach (EquipButton b in equipButtons)
        {
            // If toggle is not in the list, every button is unselected, CurrentEquipItem keeps its
            // old value and UpdateHandler is still raised.
            if (b != toggle)
            {
                b.SetUnselected();
            }
            else
            {
                CurrentEquipItem = b.EquipItem;
                b.SetSelected();
                // BigButtonSprites is read as 0 hover, 1 normal, 2 pressed, the order LoadSprites
                // fills it in; fewer than three entries throws here.
                icon.sprite = b.EquipItem.BigButtonSprites[1];

                Button currentIcon = icon.GetComponent<Button>();
                SpriteState st = currentIcon.spriteState;
                st.highlightedSprite = b.EquipItem.BigButtonSprites[0]; st.pressedSprite = b.EquipItem.BigButtonSprites[2];
                currentIcon.spriteState = st;
            }
        }

        UpdateHandler?.Invoke();
    }

    public Set GetSelectedItemSet()
    {
        // Uses the Unity object bool test, which is false for null and for a destroyed asset.
        if(!CurrentEquipItem)
        {
            return Set.Empty;
        }

        return CurrentEquipItem.Set;
    }

    private void OnDestroy()
    {
        ShopWindow.ItemSelectedHandler -= OnItemSelected;
    }
}
