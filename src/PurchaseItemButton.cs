/*
 * Drives the shop button for one PurchasableItem. Start sets the button's normal, highlighted and
 * pressed sprites from Item.Sprites, routes clicks to ShopWindow.Show, subscribes to the item's
 * BuyHandler and to resource events, and runs OnItemBought once to set the initial state. The
 * price tag is hidden once the item is bought. Its sprite switches between normal and disabled
 * depending on whether extraStars covers the price, and it is rechecked on every resource event.
 */
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseItemButton : MonoBehaviour
{
    [SerializeField]
    private PurchasableItem item;
    [SerializeField]
    private TextMeshProUGUI priceText;
    [SerializeField]
    private GameObject priceTag;

    [SerializeField]
    private Sprite priceNormal;
    [SerializeField]
    private Sprite priceDisabled;

    [SerializeField]
    private Resource extraStars;


    public PurchasableItem Item
    {
        get { return item; }
        set { item = value; }
    }

    private ShopWindow shop;

    private void Start()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonClick);
        SpriteState st = button.spriteState;
        // Reads indexes 0, 1 and 2, so fewer than three sprites throws here.
        st.highlightedSprite = Item.Sprites[0]; st.pressedSprite = Item.Sprites[2];
        button.spriteState = st;
        GetComponent<Image>().sprite = Item.Sprites[1];

        Item.BuyHandler += OnItemBought;
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResources);
        // Looked up once; every click reuses this reference.
        shop = FindObjectOfType<ShopWindow>();
        // Applies the bought and affordable state before any purchase or resource event arrives.
        OnItemBought(Item);
        priceText.SetText(Item.Price.ToString());
    }

    private void OnResources(ResourceValueEvent resourceEvent)
    {
        EnoughResources();
    }

    private void OnItemBought(PurchasableItem boughtItem)
    {
        if (boughtItem != Item)
        {
            return;
        }
        EnoughResources();

        if (Item.IsBought)
        {
            priceTag.SetActive(false); return;
        }

        priceTag.SetActive(true);
    }

    private void EnoughResources()
    {
        // Affordability checks extraStars, not the item's MoneyResourceName.
        if (ResourceMarket.HaveResource(extraStars, Item.Price))
        {
            priceTag.GetComponent<Image>().sprite = priceNormal;
        }
        else
        {
            priceTag.GetComponent<Image>().sprite = priceDisabled;
        }
    }

    private void OnButtonClick()
    {
        shop.Show(Item);
    }

    private void OnDestroy()
    {
        // Removes every runtime listener on this button's onClick, not just OnButtonClick.
        GetComponent<Button>().onClick.RemoveAllListeners();
        Item.BuyHandler -= OnItemBought;
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResources);
    }
}
