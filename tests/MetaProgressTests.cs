/*
 * Tests for meta progression between levels: upgrading abilities with stars, converting one
 * persistent resource into another, finding hidden objects on a level and counting them on the
 * map, and hiding the hidden object label on bonus levels. Each test loads a scene through
 * Host.Load, builds its components with Add, then writes persistent counts through Profile and
 * checks the resulting counts, log lines and UI state. HiddenObjectLevel is the shared setup for
 * the hidden object tests and runs one frame before returning the object and the sliding panel.
 */
using System.Collections.Generic;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using Profile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MetaProgressTests : LevelTest
{
    /// <summary>
    /// Star resource that the upgrade tests spend and the conversion test converts from.
    /// </summary>
    private readonly Resource stars = Asset<Resource>("Stars");

    [Fact]
    public void AbilitiesAreUpgradedWithStarsUpToTheirCap()
    {
        var speed = Asset<Resource>("Speed");
        AbilitiesUpgrade upgrade = null;
        // Prices holds one entry per level, so two entries cap Speed at level 2.
        var ability = new AbilitiesUpgrade.UpgradableAbility { Resource = speed, Prices = new List<int> { 2, 3 } };
        Host.Load(() =>
        {
            Managers();
            upgrade = Add<AbilitiesUpgrade>(new GameObject("Abilities"), "abilities", new[] { ability }, "moneyResource", stars);
        });
        Profile.SavePersistentResourceCount("Stars", 6);

        // Worked trace: 6 stars pay 2 for level 1 and 3 for level 2, which leaves 1 star and Speed
        // at 2.
        upgrade.Upgrade(speed);
        upgrade.Upgrade(speed);
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Stars"));
        Assert.Equal(2f, Profile.GetPersistentResourceCount("Speed"));

        // A third upgrade is past the cap, so nothing is spent and the max level line must be
        // logged.
        upgrade.Upgrade(speed);
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Stars"));
        Assert.Equal(2f, Profile.GetPersistentResourceCount("Speed"));
        Assert.Contains("Max level ability", Host.Log);
    }

    [Fact]
    public void AnAbilityIsNotUpgradedWithoutEnoughStars()
    {
        var speed = Asset<Resource>("Speed");
        AbilitiesUpgrade upgrade = null;
        var ability = new AbilitiesUpgrade.UpgradableAbility { Resource = speed, Prices = new List<int> { 2 } };
        Host.Load(() =>
        {
            Managers();
            upgrade = Add<AbilitiesUpgrade>(new GameObject("Abilities"), "abilities", new[] { ability }, "moneyResource", stars);
        });
        // One star is below the single price of 2, so the upgrade must refuse and log the
        // shortage.
        Profile.SavePersistentResourceCount("Stars", 1);

        upgrade.Upgrade(speed);

        Assert.Equal(0f, Profile.GetPersistentResourceCount("Speed"));
        Assert.Contains("No stars", Host.Log);
    }

    [Fact]
    public void PersistentResourcesAreConvertedWhileEnoughAreHeld()
    {
        var extra = Asset<Resource>("ExtraStars");
        Button button = null;
        ConvertResource convert = null;
        Host.Load(() =>
        {
            Managers();
            var go = new GameObject("Convert");
            // Kept inactive until 25 stars are saved, so the button is first checked against that
            // count.
            go.SetActive(false);
            button = go.AddComponent<Button>();
            convert = Add<ConvertResource>(go, "resourceA", stars, "resourceB", extra, "factor", 10, "value", 1);
        });
        Profile.SavePersistentResourceCount("Stars", 25);
        convert.gameObject.SetActive(true);
        Assert.True(button.interactable);

        // With factor 10 and value 1, each conversion takes 10 stars for 1 extra star: 25 goes to
        // 15, then to 5, and the button turns off once fewer than 10 remain.
        convert.Convert();
        convert.Convert();
        Assert.Equal(5f, Profile.GetPersistentResourceCount("Stars"));
        Assert.Equal(2f, Profile.GetPersistentResourceCount("ExtraStars"));
        Assert.False(button.interactable);

        // With only 5 stars a third conversion changes neither count.
        convert.Convert();
        Assert.Equal(5f, Profile.GetPersistentResourceCount("Stars"));
        Assert.Equal(2f, Profile.GetPersistentResourceCount("ExtraStars"));

        // Saving stars through ResourceMarket must turn the button back on without another call to
        // Convert.
        ResourceMarket.SaveResource(stars, 12);
        Assert.True(button.interactable);
    }

    /// <summary>
    /// Loads level levelNum with a vase that has HiddenObject3 and HiddenObject7 as its meta
    /// resources and a window panel parked at x -260, then runs one frame so both are set up.
    /// </summary>
    private (MetaObject hidden, RectTransform panel) HiddenObjectLevel(string levelNum)
    {
        MetaObject hidden = null;
        RectTransform panel = null;
        Host.Load(() =>
        {
            Managers();
            Level(Config(Gold, 10, levelNum));
            hidden = Add<MetaObject>(new GameObject("Vase"), "resourceName", "HiddenObject",
                "metaResources", new[] { Asset<Resource>("HiddenObject3"), Asset<Resource>("HiddenObject7") });
            var window = new GameObject("HiddenObjectWindow", typeof(RectTransform));
            panel = (RectTransform)window.transform;
            panel.anchoredPosition = new Vector2(-260, 0);
            Add<HiddenObjectWindow>(window, "speed", 5f, "delay", 0.5f);
        });
        Host.Frame();
        return (hidden, panel);
    }

    [Fact]
    public void AHiddenObjectIsFoundOnceAndCounted()
    {
        var (hidden, panel) = HiddenObjectLevel("7");

        // Clicking the vase on level 7 must remove it, record one HiddenObject7 and leave 10
        // Money.
        hidden.gameObject.SendMessage("OnMouseDown");
        Host.Frame();

        // Unity's bool test on a destroyed object is false.
        Assert.False(hidden);
        Assert.Equal(1f, Profile.GetPersistentResourceCount("HiddenObject7"));
        Assert.Equal(10f, Profile.GetPersistentResourceCount("Money"));
        // After one second the panel has slid in to x -5; another find arriving while it slides
        // back out must still leave it at -260 by the end of the run.
        Host.Run(1);
        Assert.Equal(-5f, panel.anchoredPosition.x);
        Host.Run(0.6f);
        MetaObject.HiddenObjectFoundHandler(2); // a find while the panel slides out
        Host.Run(2);
        Assert.Equal(-260f, panel.anchoredPosition.x);

        // Kept across a profile reload and a new load of the level: it is gone at start.
        ProfileManager.Instance.SetActiveProfile<CleopatraPlayerProfile>("Player");
        // Activating the Player profile again must still report one found HiddenObject.
        Assert.Equal(1, Profile.GetPersistentResourcesCount("HiddenObject"));
        // Loading level 7 again must destroy the vase at start because it was already found.
        Host.Reset("Level 7");
        (hidden, _) = HiddenObjectLevel("7");
        Assert.False(hidden);

        Host.Reset("Map");
        TextMeshProUGUI counter = null;
        Host.Load(() =>
        {
            Managers();
            counter = new GameObject("Counter").AddComponent<TextMeshProUGUI>();
            Add<HiddenObjectCounter>(counter.gameObject, "counter", counter);
        });
        Host.Frame();
        // The map counter shows the found count over the total.
        Assert.Equal("1/50", counter.text);
    }

    [Fact]
    public void AHiddenObjectIsNotFoundWhilePaused()
    {
        var (hidden, _) = HiddenObjectLevel("7");
        // A zero time scale counts as paused, so the click must neither remove the vase nor record
        // it.
        Time.timeScale = 0;

        hidden.gameObject.SendMessage("OnMouseDown");
        Host.Frame();

        Assert.True(hidden);
        Assert.Equal(0f, Profile.GetPersistentResourceCount("HiddenObject7"));
    }

    [Fact]
    public void TheHiddenObjectLabelIsHiddenOnBonusLevels()
    {
        GameObject label = null;
        Host.Load(() =>
        {
            Managers();
            // Level "4b" is a bonus level, on which the detector must deactivate the label.
            Level(Config(Gold, 10, "4b"));
            label = new GameObject("Label");
            Add<HOBInfoDetector>(new GameObject("Detector"), "hobLabel", label);
        });
        Host.Frame();

        Assert.False(label.activeSelf);
    }
}
