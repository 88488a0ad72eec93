/*
 * Holds one wearable item as a ScriptableObject asset: its price, charm, set, part and sprites.
 * Ownership and equipping live in the active profile. IsBought reads a persistent count keyed by
 * the asset name, Buy writes 1 there and adds Charm to CharmScore, and Select adds one to a
 * counter keyed by the Set name and records the item in profile.Equip[Part]. LoadSprites is an
 * inspector button that fills the sprite fields by matching names in spriteList.
 */
using EasyButtons;
using Profile;
using System;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "new Equip Item", menuName = "Equip item")]
public class EquipItem : ScriptableObject
{
    /// <summary>
    /// Raised by Buy right after ownership is saved and before CharmScore changes.
    /// </summary>
    public static Action<EquipItem> BuyHandler;
    public static Action<EquipItem> SelectHandler;

    [SerializeField]
    public int Price;
    [SerializeField]
    public int Charm;
    [SerializeField]
    public Set Set;
    [SerializeField]
    public EquipPart Part;

    [Space]
    [SerializeField]
    public Sprite BoughtIconSprite;
    [SerializeField]
    public Sprite LockedIconSprite;
    [SerializeField]
    public Sprite SpriteForWindow;
    [SerializeField]
    public Sprite[] BigButtonSprites;
    [SerializeField]
    public Sprite DollSprite;

    /// <summary>
    /// Not serialized; it keeps repeated Select calls from adding to the set counter more than once
    /// until UnSelect clears it.
    /// </summary>
    private bool isSelected;
    [SerializeField]
    private ScriptableSpriteList spriteList;


    public bool IsBought
    {
        get
        {
            // Only a stored value of exactly 1 counts as bought; the float is truncated first, so
            // 1.5 counts but 0.9 does not.
            return (int)ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>().GetPersistentResourceCount(name) == 1;
        }
    }

    public void Buy()
    {
        CleopatraPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        profile.SavePersistentResourceCount(name, 1);
        BuyHandler?.Invoke(this);

        // Charm is added on each call: a CharmScore of 10 with Charm 5 becomes 15.
        float charmScore = profile.GetPersistentResourceCount("CharmScore");
        profile.SavePersistentResourceCount("CharmScore", charmScore + Charm);
    }

    public void Select()
    {
        if(isSelected)
        {
            return;
        }

        CleopatraPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        // The key is the enum name of Set, the same counter SetIndicator reads. A count of 2
        // becomes 3.
        float count = profile.GetPersistentResourceCount(Set.ToString());
        profile.SavePersistentResourceCount(Set.ToString(), count + 1);
        // Overwrites whatever item name was stored for this part; the previously stored item's
        // UnSelect is not called here.
        profile.Equip[Part] = name;
        isSelected = true;

        SelectHandler?.Invoke(this);
    }

    /// <summary>
    /// Removes one from the set count; Charm stays, as Buy added it once.
    /// </summary>
    public void UnSelect()
    {
        if (isSelected)
        {
            CleopatraPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
            float count = profile.GetPersistentResourceCount(Set.ToString());
            profile.SavePersistentResourceCount(Set.ToString(), count - 1);

            isSelected = false;
        }
    }

    [Button]
    public void LoadSprites()
    {
        foreach (Sprite sprite in spriteList.SpriteList)
        {
            string spriteName = sprite.name;
            // Set and part names are lowercased and matched as substrings. The checks run in the
            // order big, locked, normal, so a name that contains both big and normal fills only
            // SpriteForWindow.
            bool isSetEquals = spriteName.Contains(Set.ToString().ToLower());

            if (spriteName.Contains(Part.ToString().ToLower()) && isSetEquals)
            {
                if (spriteName.Contains("big"))
                {
                    SpriteForWindow = sprite;
                }
                else if (spriteName.Contains("locked"))
                {
                    LockedIconSprite = sprite;
                }
                else if (spriteName.Contains("normal"))
                {
                    BoughtIconSprite = sprite;
                }
            }
        }

        string hoverName = Part.ToString().ToLower();
        // Adds 1 to the enum value and prefixes a zero, so value 2 gives "03_btn_hover" after the
        // part name and value 9 gives "010_btn_hover".
        hoverName += "0" + ((int)(Set + 1)).ToString() + "_btn_hover";
        string normalName = Part.ToString().ToLower();
        normalName += "0" + ((int)(Set + 1)).ToString() + "_btn_normal";
        string pressedName = Part.ToString().ToLower();
        pressedName += "0" + ((int)(Set + 1)).ToString() + "_btn_pressed";

        // Body items use the fixed prefix chestarmor instead of the part name.
        if(Part == EquipPart.Body) {
            hoverName = "chestarmor0" + ((int)(Set + 1)).ToString() + "_btn_hover";
            normalName = "chestarmor0" + ((int)(Set + 1)).ToString() + "_btn_normal";
            pressedName = "chestarmor0" + ((int)(Set + 1)).ToString() + "_btn_pressed";
        }

        List<Sprite> sprites = new List<Sprite>();
        try
        {
            // ToArray()[0] throws when no sprite has the name. The catch then logs an error and
            // BigButtonSprites keeps its previous value. The add order (hover, normal, pressed) is
            // the order EquipButtonGroup reads.
            sprites.Add(spriteList.SpriteList.Where(s => s.name == hoverName).ToArray()[0]);
            sprites.Add(spriteList.SpriteList.Where(s => s.name == normalName).ToArray()[0]);
            sprites.Add(spriteList.SpriteList.Where(s => s.name == pressedName).ToArray()[0]);

            BigButtonSprites = sprites.ToArray();
        }
        catch
        {
            Debug.LogError(":(");
        }
    }
}
