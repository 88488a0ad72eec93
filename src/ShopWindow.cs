/*
 * Shop detail popup for a single item. Awake caches the active profile and stores per-set worn
 * counts. Show fills the window with the item's localized name, description, price and sprite,
 * then calls UpdateButton, which sets the buy button from the item's bought state and the cached
 * money. A click runs Buy, which charges the profile under the item's own money resource, marks
 * the item bought, raises ItemBoughtHandler and dispatches a resource change event.
 */
using System;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Bonuses;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopWindow : MonoBehaviour
{
    public static Action<EquipItem> ItemSelectedHandler;
    /// <summary>
    /// Static; raised after the purchase is saved and before currentItem.Buy runs.
    /// </summary>
    public static Action ItemBoughtHandler;

    [SerializeField] private Resource moneyResource;

    [SerializeField] private TextMeshProUGUI title, description, price;
    [SerializeField] private Image itemImage;
    [SerializeField] private Button button;
    [SerializeField] private GameObject window;

    [SerializeField] private GameObject buyText, equipText;
    
    [SerializeField] private Sprite bougthButtonSprite, disabledButtonSprite;

    private Profile.CleopatraPlayerProfile profile;

    /// <summary>
    /// Start reads this from the profile and Show overwrites it from ResourceMarket; UpdateButton
    /// compares it against the price.
    /// </summary>
    private int money;

    private PurchasableItem currentItem;
    
    /// <summary>
    /// Runs once per enum value, writing under each Set name the count of worn items of that set,
    /// and leaves the profile field set for Start to use.
    /// </summary>
    private void Awake()
    {
        foreach (Set set in Enum.GetValues(typeof(Set)))
        {
            profile = ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>();
            // Example: the count is how many Equip values contain the set's name as a substring.
            profile.SavePersistentResourceCount(set.ToString(), profile.Equip.Values.Count(item => item.Contains(set.ToString())));
        }

        Debug.LogError("Reset");
    }

    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(OnButtonClick);
        
        
        // Relies on Awake having already set profile.
        money = (int)profile.GetPersistentResourceCount(moneyResource.name);
    }

    private void OnButtonClick()
    {
        Buy();
    }

    public void Show(PurchasableItem item)
    {
        money = ResourceMarket.GetResource(moneyResource);
        currentItem = item;
        
        title.SetText(LocalizationManager.Instance.GetString(item.name));
        string descr = LocalizationManager.Instance.GetString(item.MetaResource?.name);
        // A null or empty lookup clears the description instead of showing it.
        if (string.IsNullOrEmpty(descr))
        {
            description.SetText("");
        }
        else
        {
            description.SetText(descr);
        }
        
        price.SetText(item.Price.ToString());

        // The item needs at least two sprites; index 1 is the one shown here.
        itemImage.sprite = item.Sprites[1];
        
        UpdateButton();
        
        window.SetActive(true);
    }

    private void UpdateButton()
    {
        // The button starts interactable and is narrowed below by bought state and funds.
        button.interactable = true;
        var state = button.spriteState;
        if (currentItem.IsBought)
        {
            state.disabledSprite = bougthButtonSprite;
            button.interactable = false;
        }
        else
        {
            state.disabledSprite = disabledButtonSprite;
            // Example: money 40 against price 50 leaves the button disabled, showing
            // disabledButtonSprite.
            button.interactable &= money >= currentItem.Price;
        }

        button.spriteState = state;
        // Bought items hide the buy button, label and price, and show the equip text instead.
        button.gameObject.SetActive(!currentItem.IsBought);
        buyText.SetActive(!currentItem.IsBought);
        price.gameObject.SetActive(!currentItem.IsBought);
        equipText.SetActive(currentItem.IsBought);
    }

    private bool Buy()
    {
        var profile = ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>();
        // Funds are read from the item's own MoneyResourceName in the profile, not from the cached
        // money field.
        var count = profile.GetPersistentResourceCount(currentItem.MoneyResourceName);
        if (count >= currentItem.Price)
        {
            
            // Example: 120 held, price 50, saves 70.
            profile.SavePersistentResourceCount(currentItem.MoneyResourceName, count - currentItem.Price);
            profile.SavePersistentResourceCount(currentItem.name, 1);

            ItemBoughtHandler?.Invoke();
            
            currentItem.Buy();
            
            // Runs after currentItem.Buy so that it reflects the post-purchase state.
            UpdateButton();
            
            // Listeners get a ChangeCount event carrying a default ResourceValue.
            EventManager.Instance.DispatchEvent(new ResourceValueEvent(ResourceValueEventType.ChangeCount, new ResourceValue() ));
            

            return true;
        }

        // With too little money nothing is saved or raised; OnButtonClick ignores the result.
        return false;
    }

    public void Close()
    {
        window.SetActive(false);
    }
}
