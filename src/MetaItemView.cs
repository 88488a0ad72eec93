/*
 * Hides this object until its item is bought, reactivating it from the item's buy callback; if the
 * item is already bought, Awake leaves the object as it is.
 */
using Belmera.Utils.Singleton;
using UnityEngine;

public class MetaItemView : MonoBehaviour
{
    [SerializeField] private PurchasableItem item;

    private void Awake()
    {
        if (item.IsBought)
        {
            return;
        }
        item.BuyHandler += OnItemBought;
        gameObject.SetActive(false);
    }

    private void OnItemBought(PurchasableItem obj)
    {
        gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        item.BuyHandler -= OnItemBought;
    }
}
