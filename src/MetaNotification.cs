/*
 * Decides at Start whether this notification object stays visible. While any listed item is
 * unbought, it shows when the money resource covers the price of at least one unbought item. Once
 * every item is bought, it shows only when the money reaches factor.
 */
using System.Collections.Generic;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

public class MetaNotification : MonoBehaviour
{

    [SerializeField]
    private List<EquipItem> equipItems;
    [SerializeField]
    private Resource moneyResource;
    [SerializeField]
    private int factor;

    private void Start()
    {
        bool enough = false;
        bool allBought = true;
        foreach(EquipItem item in equipItems)
        {
            if (!item.IsBought)
            {
                allBought = false;
            }
        }

        if (!allBought)
        {
            foreach (EquipItem item in equipItems)
            {
                if (!item.IsBought && ResourceMarket.HaveResource(moneyResource, item.Price))
                {
                    enough = true;
                }
            }
        }
        else
        {
            // Here factor is used directly as the amount of money required.
            enough = ResourceMarket.HaveResource(moneyResource, factor);
        }

        gameObject.SetActive(enough);
    }
}
