/*
 * Checks the charm screens. A meter turns the saved charm score plus the level's charm into a
 * level and a fill bar, and a cheat key and several widgets follow that level. A store sells its
 * items in order for stars. Store builds the shop and runs one frame before a test uses it.
 */
using Belmera.Game.Resources;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharmTests : LevelTest
{
    [Fact]
    public void TheCharmMeterShowsTheCharmLevelAndTheCheatRaisesIt()
    {
        var levelCharm = Asset<Resource>("LevelCharm");
        var charmLevel = Asset<Resource>("CharmLevel");
        Image bar = null;
        TextMeshProUGUI levelText = null, notice = null;
        GameObject window = null, notification = null;
        Image card = null;
        Sprite normal = new Sprite(), locked = new Sprite();
        Host.Load(() =>
        {
            Managers();
            // Replaces the default resource list, so the level starts with both charm resources at
            // zero instead of gold.
            Level(Config(Gold, 10, "1", "onLevelResources", new[] { Count(levelCharm, 0), Count(charmLevel, 0) }));
            var meter = new GameObject("CharmMeter");
            bar = meter.AddComponent<Image>();
            levelText = Child(meter, "Level").AddComponent<TextMeshProUGUI>();
            Add<CharmMeter>(meter, "charmLevels", new[] { 0, 10, 30, 60, 100, 150 },
                "persistentCharmResource", Asset<Resource>("CharmScore"), "onLevelCharmResource", levelCharm,
                "charmLevelResource", charmLevel, "barImage", bar, "charmLevelText", levelText,
                "charmCountText", Child(meter, "Count").AddComponent<TextMeshProUGUI>());
            Add<CharmCheat>(meter, "charmResource", levelCharm);
            window = new GameObject("BuyCharm");
            window.SetActive(false);
            notification = new GameObject("Notification");
            notice = Child(notification, "Text").AddComponent<TextMeshProUGUI>();
            Add<UpgradeNotification>(notification, "windowBuyCharm", window, "text", notice, "lvl30Key", "lrs");
            card = new GameObject("Ability").AddComponent<Image>();
            // Needs charm level 3, so it is expected to show locked at level 2 and normal at level
            // 3.
            Add<MetaAbility>(card.gameObject, "bonus", Asset<Belmera.Game.Bonuses.Bonus>("wabil"), "charmLevelResource", charmLevel,
                "targetCharmLevel", 3, "normalSprite", normal, "lockedSprite", locked, "image", card,
                "titleText", Child(card.gameObject, "Title").AddComponent<TextMeshProUGUI>(), "descriptionText", card.gameObject.AddComponent<TextMeshProUGUI>());
        });
        // Written after Host.Load, once a profile exists, and before the first frame.
        Profile.SavePersistentResourceCount("CharmScore", 15);
        for (int i = 0; i < 30; i++)
        {
            var result = Profile.GetLevelResult("Level " + i);
            result.Complete = true;
        }
        Host.Frame();

        // A score of 15 lies in the second band, from 10 to 30, so the level is 2 and the bar is
        // (15 - 10) / (30 - 10) = 0.25 full.
        Assert.Equal("2", levelText.text);
        Assert.Equal(0.25f, bar.fillAmount, 3);
        Assert.Equal(2, ResourceMarket.GetResource(charmLevel));
        Assert.True(window.activeSelf);
        Assert.Equal("Repair the sawmill.", notice.text);
        Assert.Same(locked, card.sprite);
        Assert.Equal("Use bonuses.", card.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);

        Host.Press(KeyCode.G);
        Host.Frame();

        // The cheat sets the level charm to 30; with the saved 15 the total is 45, in the band
        // from 30 to 60, so the level is 3 and the bar is (45 - 30) / 30 = 0.5 full.
        Assert.Equal(30, ResourceMarket.GetResource(levelCharm));
        Assert.Equal("3", levelText.text);
        Assert.Equal(0.5f, bar.fillAmount, 3);
        Assert.Equal(3, ResourceMarket.GetResource(charmLevel));
        Assert.False(notification.activeSelf);
        Assert.Same(normal, card.sprite);
    }

    /// <summary>
    /// The views start hidden; the stars are saved after the load, once a profile exists, and one
    /// frame runs before returning.
    /// </summary>
    private (CharmStore store, Button button, TextMeshProUGUI price, EquipItem[] items, GameObject[] views) Store(float stars)
    {
        // Prices are 3 and 4 stars and charm is 10 and 20; both items belong to the Queen set.
        var items = new[]
        {
            Asset<EquipItem>("HeadQueen", "Price", 3, "Charm", 10, "Set", Set.Queen, "Part", EquipPart.Head),
            Asset<EquipItem>("BodyQueen", "Price", 4, "Charm", 20, "Set", Set.Queen, "Part", EquipPart.Body),
        };
        var views = new[] { new GameObject("View0"), new GameObject("View1") };
        CharmStore store = null;
        Button button = null;
        TextMeshProUGUI price = null;
        Host.Load(() =>
        {
            Managers();
            foreach (var view in views) view.SetActive(false);
            var go = new GameObject("CharmStore");
            button = go.AddComponent<Button>();
            price = Child(go, "Price").AddComponent<TextMeshProUGUI>();
            store = Add<CharmStore>(go, "items", items, "itemViews", views, "moneyResource", Asset<Resource>("Stars"),
                "priceText", price);
        });
        Profile.SavePersistentResourceCount("Stars", stars);
        Host.Frame();
        return (store, button, price, items, views);
    }

    [Fact]
    public void TheCharmStoreSellsItsItemsInOrder()
    {
        var (store, button, price, items, views) = Store(8);
        var doll = new GameObject("Doll");
        // Deactivated while EquipView is added, so its item is set before Unity runs its enable
        // callbacks; an unbought item is expected to hide it.
        doll.SetActive(false);
        Add<EquipView>(doll, "item", items[0]);
        doll.SetActive(true);
        Host.Frame();
        Assert.Equal("3", price.text);
        Assert.True(button.interactable);
        Assert.False(doll.activeSelf);

        // With 8 stars the head costs 3, leaving 5; its charm, the set count and the equip slot
        // are recorded, and the next price shows.
        store.Upgrade();

        Assert.True(items[0].IsBought);
        Assert.Equal(5f, Profile.GetPersistentResourceCount("Stars"));
        Assert.Equal(10f, Profile.GetPersistentResourceCount("CharmScore"));
        Assert.Equal("HeadQueen", Profile.Equip[EquipPart.Head]);
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Queen"));
        Assert.True(views[0].activeSelf);
        Assert.True(doll.activeSelf);
        Assert.Equal("4", price.text);

        // The body costs 4, leaving 1; with no item left to sell, the store is expected to hide
        // itself.
        store.Upgrade();
        Assert.True(items[1].IsBought);
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Stars"));
        Assert.True(views[1].activeSelf);
        Assert.False(store.gameObject.activeSelf);
    }

    [Fact]
    public void APurchaseIsRefusedWhenTheStarsAreShort()
    {
        var (store, button, price, items, views) = Store(2);
        // Two stars are short of the first price of 3, so the button is disabled.
        Assert.False(button.interactable);

        // Upgrade is expected to change nothing but the log.
        store.Upgrade();

        Assert.False(items[0].IsBought);
        Assert.Equal(2f, Profile.GetPersistentResourceCount("Stars"));
        Assert.False(views[0].activeSelf);
        Assert.Equal("3", price.text);
        Assert.Contains("No stars", Host.Log);
    }
}
