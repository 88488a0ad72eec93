/*
 * Checks wearing equipment. Each part gets a button group, and clicking a button equips its item.
 * The meta ability controller announces the set bonuses reached by wearing three, four and five
 * Queen items. The test subscribes to the static unlock event for its lifetime and compares the
 * announcements with the ability cards left active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmera.Game.Bonuses;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class EquipTests : LevelTest
{
    private readonly List<string> unlocked = new List<string>();

    public EquipTests() => MetaAbilityController.BonusUnlockedHandler += Unlocked;

    private void Unlocked(Bonus bonus) => unlocked.Add(bonus.name);

    /// <summary>
    /// Unsubscribes first, because the static event would otherwise keep feeding a finished test.
    /// </summary>
    public override void Dispose()
    {
        MetaAbilityController.BonusUnlockedHandler -= Unlocked;
        base.Dispose();
    }

    /// <summary>
    /// Builds one group object holding a button per item. The buttons are made after the group
    /// because each refers back to it, and then the list is set on the group.
    /// </summary>
    private static EquipButtonGroup Group(EquipPart part, params EquipItem[] items)
    {
        var go = new GameObject(part + "Group");
        go.AddComponent<Button>();
        var setIcon = Child(go, "SetIcon").AddComponent<Image>();
        var group = Add<EquipButtonGroup>(go, "icon", go.AddComponent<Image>(), "setIcon", Add<SetIcon>(setIcon.gameObject, "_icon", setIcon));
        Host.Set(group, "equipBtns", items.Select(item =>
        {
            var button = Child(go, item.name);
            button.AddComponent<Button>();
            return Add<EquipButton>(button, "equipItem", item, "group", group, "selectedMark", Child(button, "Mark"));
        }).ToList());
        return group;
    }

    /// <summary>
    /// Clicks the child button whose object carries the item's name, as a pointer click would.
    /// </summary>
    private static void Click(EquipButtonGroup group, string item)
        => group.GetComponentsInChildren<EquipButton>().First(b => b.name == item).GetComponent<Button>().OnPointerClick(new PointerEventData());

    [Fact]
    public void WornItemsOfASetRaiseItsBonusesAtThreeFourAndFive()
    {
        var parts = (EquipPart[])Enum.GetValues(typeof(EquipPart));
        // Three sprites per part, in the order hover, normal, pressed; the head's are
        // head02_btn_hover, head02_btn_normal and head02_btn_pressed, while the body's use
        // chestarmor.
        var sprites = Asset<ScriptableSpriteList>("Sprites", "spriteList", parts.SelectMany(p => new[] { "hover", "normal", "pressed" }
            .Select(s => new Sprite { name = (p == EquipPart.Body ? "chestarmor" : p.ToString().ToLower()) + "02_btn_" + s })).ToList());
        var items = parts.Select(p => Asset<EquipItem>(p + "Queen", "Set", Set.Queen, "Part", p, "Charm", 10, "spriteList", sprites)).ToList();
        var bonuses = new[] { Asset<Bonus>("Three"), Asset<Bonus>("Four"), Asset<Bonus>("Five") };
        // Host.Set returns its target, so the nested calls set four fields of one set.
        var set = Host.Set(Host.Set(Host.Set(Host.Set(new EquipSet(), "equipSet", Set.Queen), "threeItems", bonuses[0]), "fourItems", bonuses[1]), "fiveItems", bonuses[2]);
        var table = Asset<EquipTable>("Table", "equipSets", new[] { set });
        var groups = new List<EquipButtonGroup>();
        GameObject check = null;
        SetIndicator indicator = null;
        List<MetaAbility> cards = null;
        // A bonus may be announced more than once, so the distinct names must match, in order, the
        // cards whose objects are active.
        void CardsShowUnlocked() => Assert.Equal(unlocked.Distinct(), cards.Where(c => c.gameObject.activeSelf).Select(c => c.Bonus.name));
        items.ForEach(item => item.LoadSprites());
        // A second head item, from another set, that shares the Queen head's sprites.
        var dancer = Asset<EquipItem>("HeadDancer", "Set", Set.Dancer, "Part", EquipPart.Head, "BigButtonSprites", items[0].BigButtonSprites);
        Host.Load(() =>
        {
            Managers();
            var text = new GameObject("Text").AddComponent<TMPro.TextMeshProUGUI>();
            cards = bonuses.Select(b => Add<MetaAbility>(new GameObject(b.name), "bonus", b, "titleText", text, "descriptionText", text)).ToList();
            Add<MetaAbilityController>(new GameObject("Abilities"), "equipTable", table, "metaAbilities", cards);
            groups.Add(Group(EquipPart.Head, items[0], dancer));
            groups.AddRange(items.Skip(1).Select(item => Group(item.Part, item)));
            check = new GameObject("Check");
            indicator = Add<SetIndicator>(new GameObject("Indicator"), "equipTable", table, "needCount", 3, "checkMark", check,
                "bonusDescriptionText", check.AddComponent<TMPro.TextMeshProUGUI>());
        });
        // Every item is owned once and the charm score is 80 before the first frames run.
        foreach (var item in items.Append(dancer)) Profile.SavePersistentResourceCount(item.name, 1);
        Profile.SavePersistentResourceCount("CharmScore", 80);
        Host.Run(0.1f);

        for (int i = 0; i < 3; i++) Click(groups[i], items[i].name);
        Assert.Equal(new[] { "Three" }, unlocked);
        CardsShowUnlocked();
        Assert.Same(items[0].BigButtonSprites[1], groups[0].GetComponent<Image>().sprite);
        // Index 1 of the big button sprites is the normal one.
        Assert.Equal("head02_btn_normal", groups[0].GetComponent<Image>().sprite.name);
        unlocked.Clear();
        Click(groups[3], items[3].name);
        Click(groups[4], items[4].name);
        // Each new item re-announces every bonus reached so far: four items give Three and Four,
        // and five add Five.
        Assert.Equal(new[] { "Three", "Four", "Three", "Four", "Five" }, unlocked);
        CardsShowUnlocked();
        indicator.Show(Set.Queen);
        Assert.True(check.activeSelf);

        unlocked.Clear();
        // Swapping the head for the dancer's drops the Queen count to four, so Three and Four are
        // announced again and the charm stays at 80.
        Click(groups[0], "HeadDancer");
        Assert.Equal("HeadDancer", Profile.Equip[EquipPart.Head]);
        Assert.Equal(4f, Profile.GetPersistentResourceCount("Queen"));
        Assert.Equal(new[] { "Three", "Four" }, unlocked);
        CardsShowUnlocked();
        Assert.Equal(80f, Profile.GetPersistentResourceCount("CharmScore"));
        Assert.Equal(Set.Dancer, groups[0].GetSelectedItemSet());
    }
}
