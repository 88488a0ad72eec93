/*
 * Raises one ability's level by spending money, with the money and each ability's level both
 * stored as persistent resource counts in the active player profile. Upgrade finds the entry for
 * the passed resource and reads its current level. It uses that level as an index into the entry's
 * price list, so the length of the list is the maximum level.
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

public class AbilitiesUpgrade : MonoBehaviour
{
   [SerializeField] private List<UpgradableAbility> abilities;
   [SerializeField] private Resource moneyResource;

   private int money;

   private void Start()
   {
   }

   public void Upgrade(Resource abilityResource)
   {
      // If no entry's Resource matches, the first entry is the one upgraded.
      UpgradableAbility targetAbility = abilities[0];
      foreach (var ability in abilities)
      {
         if (ability.Resource == abilityResource)
         {
            targetAbility = ability;
            break;
         }
      }
      
      var profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
      money = (int)profile.GetPersistentResourceCount(moneyResource.name);
      int currentLevel = (int)profile.GetPersistentResourceCount(targetAbility.Resource.name);
      
      if (currentLevel >= targetAbility.Prices.Count)
      {
         Debug.LogError("Max level ability");
         return;
      }

      // Prices[level] is the cost of the next level. With Prices [10, 20] at level 1 the cost is
      // 20 and the saved level becomes 2, after which the max-level check refuses further
      // upgrades.
      int nextPrice = targetAbility.Prices[currentLevel];
      if (money >= nextPrice)
      {
         money -= nextPrice;
         profile.SavePersistentResourceCount(moneyResource.name, money);
         profile.SavePersistentResourceCount(targetAbility.Resource.name, currentLevel+1);
         // A value event built with a new ResourceValue tells listeners to recheck their
         // resources.
         EventManager.Instance.DispatchEvent(new ResourceValueEvent(ResourceValueEventType.VALUE, new ResourceValue()));
         Debug.LogError("Ability upgraded");
      }
      else
      {
         Debug.LogError("No stars");
      }
   }
   
   [Serializable]
   public struct UpgradableAbility
   {
      public Resource Resource;
      public List<int> Prices;
   }
}
