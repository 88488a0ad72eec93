/*
 * Turns equipped items into set bonuses. It waits until InitHandler has been raised five times,
 * one raise per EquipButtonGroup. From then on, each group update hides every MetaAbility and
 * counts, for each non-Empty Set, the profile.Equip values whose name contains that set's name. It
 * then raises BonusUnlockedHandler for every threshold in equipTable that the count reaches.
 */
using Profile;
using Belmera.Common.Profiles;
using Belmera.Game.Bonuses;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MetaAbilityController : MonoBehaviour
{
    public static System.Action<Bonus> BonusUnlockedHandler;
    public static System.Action SetEquippedHandler;

    [SerializeField]
    private EquipTable equipTable;

    [SerializeField]
    private List<MetaAbility> metaAbilities;
    [SerializeField]
    private List<EquipButtonGroup> equipGroups;

    private Dictionary<Set, int> equip;
    /// <summary>
    /// Counts InitHandler raises and is never reset.
    /// </summary>
    private int initedGroups;
    private CleopatraPlayerProfile profile;

    private void Awake()
    {
        EquipButtonGroup.UpdateHandler += UpdateAbilities;
        EquipButtonGroup.InitHandler += OnGroupsInited;

        profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
    }
    private void Start()
    {
        
    }

    private void OnGroupsInited()
    {
        initedGroups++;
        // Only the fifth raise triggers the first update; later raises do not trigger another.
        if(initedGroups == 5)
        {
            UpdateAbilities();
        }            
    }

    private void UpdateAbilities()
    {
        // Group updates that arrive before all five groups are ready are ignored.
        if(initedGroups < 5)
        {
            return;
        }

        Debug.LogError("UpdateAbils");

        foreach(var ability in metaAbilities)
        {
            ability.gameObject.SetActive(false);
        }

        //Find count of set per group
        equip = new Dictionary<Set, int>();
        foreach (Set set in System.Enum.GetValues(typeof(Set)))
        {
            if (set != Set.Empty)
            {
                profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
                int value = 0;
                foreach (var pair in profile.Equip)
                {
                    // Substring test on stored asset names: three parts whose item names contain
                    // this set's name give a value of 3.
                    if (pair.Value.Contains(set.ToString()))
                    {
                        value++;
                    }
                }
                // Every non-Empty set gets an entry, even with a count of 0.
                equip.Add(set, value);
            }
        }

        //From count of set per group find and call bonusUnlockedHandler
        foreach(var pair in equip)
        {
            // Every table entry for the set is checked, so two entries with the same Set both
            // raise their bonuses.
            foreach(var set in equipTable.EquipSets)
            {
                if(set.Set == pair.Key)
                {
                    // Thresholds add up: five items raise the three, four and five bonuses, then
                    // SetEquippedHandler.
                    if(pair.Value >= 3)
                    {
                        BonusUnlockedHandler?.Invoke(set.ThreeItems);
                    }
                    if (pair.Value >= 4)
                    {
                        BonusUnlockedHandler?.Invoke(set.FourItems);
                    }
                    if (pair.Value >= 5)
                    {
                        BonusUnlockedHandler?.Invoke(set.FiveItems);
                        SetEquippedHandler?.Invoke();
                    }
                }
            }
        }
    }

    private void OnDestroy()
    {
        EquipButtonGroup.UpdateHandler -= UpdateAbilities;
        EquipButtonGroup.InitHandler -= OnGroupsInited;
    }
}
