/*
 * Sells a fixed sequence of equip items one at a time, reading the money resource from the active
 * profile and saving it back. nextItemIndex points at the first unbought item. The button shows
 * that item's price and is interactable only while enough money is held, and it is rechecked on
 * every resource value event. Bought items have their views shown, and once everything is bought
 * the price text and the store object are hidden. Each purchase also raises the static
 * CharmUpgradeHandler event.
 */
using System;
using System.Collections.Generic;
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharmStore : MonoBehaviour
{
    [SerializeField] private List<EquipItem> items;
    [SerializeField] private List<GameObject> itemViews;

    [SerializeField] private Resource moneyResource;
    [SerializeField] private TextMeshProUGUI priceText;
    [SerializeField] private GameObject abilityUpgrader;

    private int nextItemIndex;
    private int money;

    public static event Action CharmUpgradeHandler;
    private void Start()
    {
        // Starts at items.Count, so a fully bought list leaves the index past the end, which
        // IsNextItem treats as sold out.
        nextItemIndex = items.Count;
        for (int i = 0; i < items.Count; i++)
        {
            if (!items[i].IsBought)
            {
                nextItemIndex = i;
                break;
            }
        }

        // Added before IsNextItem, whose hiding of a sold-out store runs OnDisable to remove it.
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResources);
        EnableItems();
        IsNextItem();
    }

    private void OnResources(ResourceValueEvent resourceEvent)
    {
        if (nextItemIndex < items.Count)
        {
            GetComponent<Button>().interactable = 
                ResourceMarket.HaveResource(moneyResource, items[nextItemIndex].Price);
        }
    }

    private void EnableItems()
    {
        Debug.LogError("nextItemIndex "+nextItemIndex);
        for(int i=0; i<itemViews.Count;i++)
        {
            // Views are shown only for bought items, and none is ever deactivated here.
            if(i<nextItemIndex)
            {
                itemViews[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Returns false and hides the store when sold out; otherwise it refreshes the price text and
    /// the button state.
    /// </summary>
    private bool IsNextItem()
    {
        if(nextItemIndex>=items.Count)
        {
            priceText.gameObject.SetActive(false);
            gameObject.SetActive(false);
            return false;
        }

        priceText.SetText(items[nextItemIndex].Price.ToString());
        GetComponent<Button>().interactable =  ResourceMarket.HaveResource(moneyResource, items[nextItemIndex].Price);
        return true;
    }
    
    public void Upgrade()
    {
        if (!IsNextItem())
        {
            return;
        }
        
        var profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        money = (int)profile.GetPersistentResourceCount(moneyResource.name);

        if (money>=items[nextItemIndex].Price)
        {
            money -= items[nextItemIndex].Price;
            profile.SavePersistentResourceCount(moneyResource.name, money);
            items[nextItemIndex].Buy();
            items[nextItemIndex].Select();
            // This is dispatched before nextItemIndex advances, so OnResources runs against the
            // item just bought. The IsNextItem call below then sets the button for the next item.
            EventManager.Instance.DispatchEvent(new ResourceValueEvent(ResourceValueEventType.VALUE, new ResourceValue()));
            Debug.LogError(string.Format("Item bought. U add {0} charm score",items[nextItemIndex].Charm));
            var charm = profile.GetPersistentResourceCount("CharmScore");
            Debug.LogError(string.Format("U have {0} charm score",charm));
            nextItemIndex++;
            CharmUpgradeHandler?.Invoke();
        }
        else
        {
            Debug.LogError("No stars");
        }
        
        EnableItems();
        IsNextItem();
    }
    
    private void OnDisable()
    {
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResources);
    }
}
