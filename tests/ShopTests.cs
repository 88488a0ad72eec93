/*
 * Tests for the meta shop and its tutorial. Shop builds a scene with a ShopWindow, a tile that
 * opens it for the Sphinx item, a view shown once Sphinx is bought and a notification badge, then
 * saves 5 ExtraStars and runs one frame; the shop tests read the fields it fills. Purchases are
 * paid in ExtraStars and checked through persistent counts and the active and interactable state
 * of the UI. The tutorial test drives TutorialInMeta step by step and checks which canvas, arrows
 * and dialogs show.
 */
using System.Linq;
using Belmera.Game.Resources;
using Level.Dialogs;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShopTests : LevelTest
{
    /// <summary>
    /// Price tag sprites; the tag must show normal while the price is affordable.
    /// </summary>
    private readonly Sprite normal = new Sprite(), disabled = new Sprite();
    private PurchasableItem sphinx, pyramid;
    private Button tile, buy;
    private GameObject window, tag, view, equipText, badge;

    private void Shop()
    {
        var extraStars = Asset<Resource>("ExtraStars");
        // Builds an item priced in ExtraStars with its own statue resource and three sprites, of
        // which the window shows the second.
        PurchasableItem Item(string name, int price) => Asset<PurchasableItem>(name, "price", price, "moneyResourceName", "ExtraStars",
            "metaResource", Asset<Resource>(name + "Statue"), "sprites", new[] { new Sprite(), new Sprite(), new Sprite() });
        sphinx = Item("Sphinx", 3);
        pyramid = Item("Pyramid", 10);
        Host.Load(() =>
        {
            Managers();
            // HeadQueen is equipped before the components start; the test then expects a Queen
            // count of 1.
            Profile.Equip[EquipPart.Head] = "HeadQueen";
            var shop = new GameObject("Shop");
            window = Child(shop, "Window");
            // The window starts hidden and opens only through a tile click or Show.
            window.SetActive(false);
            TextMeshProUGUI Text(string name) => Child(window, name).AddComponent<TextMeshProUGUI>();
            buy = Child(window, "Buy").AddComponent<Button>();
            equipText = Child(window, "Equip");
            Add<ShopWindow>(shop, "moneyResource", extraStars, "title", Text("Title"), "description", Text("Description"), "price", Text("Price"),
                "itemImage", window.AddComponent<Image>(), "button", buy, "window", window, "buyText", Child(window, "BuyText"), "equipText", equipText);
            tile = new GameObject("SphinxTile").AddComponent<Button>();
            tile.gameObject.AddComponent<Image>();
            tag = Child(tile.gameObject, "Tag");
            tag.AddComponent<Image>();
            Add<PurchaseItemButton>(tile.gameObject, "item", sphinx, "priceText", Child(tile.gameObject, "Price").AddComponent<TextMeshProUGUI>(),
                "priceTag", tag, "priceNormal", normal, "priceDisabled", disabled, "extraStars", extraStars);
            view = new GameObject("SphinxView");
            Add<MetaItemView>(view, "item", sphinx);
            badge = new GameObject("Badge");
            // The badge watches a HeadQueen item priced 4 in Stars; no Stars are saved, so it must
            // stay hidden.
            Add<MetaNotification>(badge, "equipItems", new[] { Asset<EquipItem>("HeadQueen", "Price", 4) }, "moneyResource", Asset<Resource>("Stars"));
        });
        // Saved after loading but before the frame that Shop runs, so the components see 5
        // ExtraStars in that frame.
        Profile.SavePersistentResourceCount("ExtraStars", 5);
        Host.Frame();
    }

    [Fact]
    public void TheShopSellsAPurchasableItem()
    {
        // Sphinx costs 3 of the 5 ExtraStars, so its tag shows the normal sprite and its view
        // stays hidden until bought.
        Shop();
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Queen"));
        Assert.Same(normal, tag.GetComponent<Image>().sprite);
        Assert.False(view.activeSelf);
        Assert.False(badge.activeSelf);

        tile.OnPointerClick(new PointerEventData());
        Assert.True(window.activeSelf);
        Assert.Same(sphinx.Sprites[1], window.GetComponent<Image>().sprite);
        Assert.True(buy.interactable);
        // Buying leaves 5 - 3 = 2 ExtraStars and grants one SphinxStatue; it also shows the view,
        // hides the price tag and buy button, and shows the equip text.
        buy.OnPointerClick(new PointerEventData());

        Assert.Equal(2f, Profile.GetPersistentResourceCount("ExtraStars"));
        Assert.True(sphinx.IsBought);
        Assert.Equal(1f, Profile.GetPersistentResourceCount("SphinxStatue"));
        Assert.True(view.activeSelf);
        Assert.False(tag.activeSelf);
        Assert.False(buy.gameObject.activeSelf);
        Assert.True(equipText.activeSelf);
    }

    [Fact]
    public void TheBuyButtonIsDisabledWhileMoneyIsShort()
    {
        Shop();
        // Pyramid costs 10 against 5 ExtraStars, so the button is disabled and a click must
        // neither buy nor spend.
        FindShop().Show(pyramid);

        Assert.False(buy.interactable);
        buy.OnPointerClick(new PointerEventData());
        Assert.False(pyramid.IsBought);
        Assert.Equal(5f, Profile.GetPersistentResourceCount("ExtraStars"));
    }

    private static ShopWindow FindShop() => Object.FindObjectOfType<ShopWindow>();

    [Fact]
    public void TheMetaTutorialGoesStepByStep()
    {
        var arrows = Enumerable.Range(0, 7).Select(i => new GameObject("Arrow" + i)).ToArray();
        GameObject regular = null, tutorialCanvas = null, dialogs = null, convert = null;
        Button buyButton = null;
        TutorialInMeta tutorial = null;
        Host.Load(() =>
        {
            Managers();
            dialogs = new GameObject("Dialogs");
            dialogs.SetActive(false);
            Add<DialogsUI>(new GameObject("DialogsUI"), "panel", dialogs);
            regular = new GameObject("Regular");
            tutorialCanvas = new GameObject("Tutorial");
            buyButton = new GameObject("Buy").AddComponent<Button>();
            convert = new GameObject("Convert");
            tutorial = Add<TutorialInMeta>(tutorialCanvas, "arrows", arrows, "buyButton", buyButton, "upgradeButton", new GameObject("Upgrade"),
                "convertButton", convert, "nextDialogButton", new GameObject("Next").AddComponent<Image>(), "regularCanvas", regular,
                "tutorialCanvas", tutorialCanvas, "abilitiesPlate", new GameObject("Abilities"), "shopList", new GameObject("List"),
                "firstItem", Asset<EquipItem>("HeadQueen", "Price", 3));
            tutorialCanvas.SetActive(false);
        });
        // The tutorial resource at 1 and 3 Stars are saved before the canvas is activated; the 0.1
        // second run lets it start.
        Profile.SavePersistentResourceCount("tutorial", 1);
        Profile.SavePersistentResourceCount("Stars", 3);
        tutorialCanvas.SetActive(true);
        Host.Run(0.1f);

        Assert.False(regular.activeSelf);
        Assert.True(dialogs.activeSelf);
        Assert.True(arrows[0].activeSelf);
        Assert.True(buyButton.interactable);
        // Step 3 out of order leaves the tutorial on its first arrow.
        tutorial.NextStep(3);
        Assert.True(arrows[0].activeSelf);

        // Steps 1 to 6 in order reach the last arrow, show the convert button and close the
        // dialogs; step 7 then ends the tutorial and restores the regular canvas.
        for (int step = 1; step < 7; step++) tutorial.NextStep(step);
        Assert.True(arrows[6].activeSelf);
        Assert.True(convert.activeSelf);
        Assert.False(dialogs.activeSelf);
        tutorial.NextStep(7);
        Assert.True(regular.activeSelf);
        Assert.False(tutorialCanvas.activeSelf);
    }
}
