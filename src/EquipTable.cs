/*
 * Stores the set bonus table as an asset: a list of EquipSet entries, each pairing a Set with the
 * bonuses for three, four and five equipped items. MetaAbilityController scans every entry whose
 * Set matches to raise bonuses, and SetIndicator uses the first matching entry for its text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Equip-Ability-Table", fileName = "Equip Table")]
public class EquipTable : ScriptableObject
{
    [SerializeField]
    private List<EquipSet> equipSets;

    public List<EquipSet> EquipSets
    {
        get { return equipSets; }
        set { equipSets = value; }
    }
}

/// <summary>
/// Serializable so the entries can be edited inline in the EquipTable list in the inspector.
/// </summary>
[Serializable]
public class EquipSet
{
    [SerializeField]
    private Set equipSet;
    [SerializeField]
    private Belmera.Game.Bonuses.Bonus threeItems;
    [SerializeField]
    private Belmera.Game.Bonuses.Bonus fourItems;
    [SerializeField]
    private Belmera.Game.Bonuses.Bonus fiveItems;

    public Set Set
    {
        get { return equipSet; }
        set { equipSet = value; }
    }

    public Belmera.Game.Bonuses.Bonus ThreeItems
    {
        get { return threeItems; }
        set { threeItems = value; }
    }

    public Belmera.Game.Bonuses.Bonus FourItems
    {
        get { return fourItems; }
        set { fourItems = value; }
    }

    public Belmera.Game.Bonuses.Bonus FiveItems
    {
        get { return fiveItems; }
        set { fiveItems = value; }
    }
}
