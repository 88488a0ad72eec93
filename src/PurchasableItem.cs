/*
 * Holds a purchasable item as a ScriptableObject asset, with button sprites (hover, normal,
 * pressed, in that index order, as PurchaseItemButton reads them) and a price. IsBought reads a
 * persistent profile count keyed by the asset name. Buy saves 1 for MetaResource through
 * ResourceMarket and then raises BuyHandler.
 */
using System;
using System.Collections.Generic;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

[CreateAssetMenu(menuName = "Cleopatra/PurchasableItem", fileName = "PurchasableItem")]
public class PurchasableItem : ScriptableObject
{
    /// <summary>
    /// An instance field, unlike the static one on EquipItem, so only listeners added to this asset
    /// are called.
    /// </summary>
    public Action<PurchasableItem> BuyHandler;

    [SerializeField]
    private List<Sprite> sprites;
    [Header("Persistent resource")]
    [SerializeField]
    private Resource metaResource;
    [SerializeField]
    private int price;
    [SerializeField]
    private string moneyResourceName;

    public List<Sprite> Sprites
    {
        get { return sprites; }
        set { sprites = value; }
    }

    public Resource MetaResource
    {
        get { return metaResource; }
        set { metaResource = value; }
    }
    public int Price
    {
        get { return price; }
        set { price = value; }
    }

    public bool IsBought
    {
        get
        {
            // Counts as bought only when the truncated stored value is exactly 1.
            return (int)ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>().GetPersistentResourceCount(name) == 1;
        }
    }

    public void Buy()
    {
        ResourceMarket.SaveResource(MetaResource, 1);
        BuyHandler?.Invoke(this);
    }

    public string MoneyResourceName
    {
        get { return moneyResourceName; }
        set { moneyResourceName = value; }
    }
}
