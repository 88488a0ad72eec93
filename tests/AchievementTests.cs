/*
 * Runs achievement features on top of the stub engine. Each test builds its scene objects inside
 * Host.Load, sets Profile state, then either runs frames or calls component methods directly, and
 * asserts which objects are active and what their texts say. LevelSeven is shared by the first two
 * tests. It builds a level-seven scene with the achievement popup, its controller and a win menu,
 * marks the given achievements done, runs frames and then grants 10 gold. The last two tests wire
 * up map views, a tooltip, an achievement list and a tutorial, then follow clicks and pointer
 * events one step at a time.
 */
using System.Linq;
using Level;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class AchievementTests : LevelTest
{
    private CleopatraLevel level;
    private AchievementWindow window;
    private TextMeshProUGUI title;
    private GameObject menu;
    private GameObject[] stars;

    /// <summary>
    /// The keys in done are completed on the profile after the scene is built but before frames run
    /// and the gold is granted, so they already count when the level ends.
    /// </summary>
    private void LevelSeven(params string[] done)
    {
        Host.Load(() =>
        {
            Managers();
            level = Level(Config(Gold, 10, "7"));
            new GameObject("Counter").AddComponent<AchievementCounter>();
            window = new GameObject("Popup").AddComponent<AchievementWindow>();
            title = Child(window.gameObject, "Title").AddComponent<TextMeshProUGUI>();
            Host.Set(window, "title", title);
            // The popup and the menu both begin inactive, so seeing either one active in a test
            // can only come from the code under test switching it on.
            window.gameObject.SetActive(false);
            Add<AchievementWindowsController>(new GameObject("Popups"), "window", window);
            menu = new GameObject("Menu");
            menu.SetActive(false);
            // Four stars are passed; the first test expects the first three switched on and the
            // fourth left off.
            stars = new[] { new GameObject("Star1"), new GameObject("Star2"), new GameObject("Star3"), new GameObject("Star4") };
            Add<WinMenu>(new GameObject("WinMenu"), "menu", menu, "stars", stars);
        });
        foreach (var key in done) Profile.CompleteAchievement(key);
        Host.Run(40, 0.5f);
        // The tests expect this grant of 10 gold to finish level 7: afterwards either the popup or
        // the win menu is open.
        level.ModifyResourceCount(Gold, 10);
    }

    [Fact]
    public void AchievementsWonInALevelShowOneByOneThenTheWinMenu()
    {
        // Winning awards the level-7 second ending, which together with these four makes five and
        // so also earns ACHIEVEMENTS_5; the popup shows the ending first and the five-achievement
        // title second.
        LevelSeven("BRIDGES_10", "USE_BONUS_10", "CHARM_LEVEL_5", "HIDDEN_OBJECTS_10");
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal("Find the second ending of level 7", title.text);

        // Each Close moves the popup on to the next queued achievement, and the win menu stays
        // hidden until that queue is empty.
        window.Close();
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal("Earn five achievements", title.text);
        Assert.False(menu.activeSelf);

        window.Close();
        Assert.False(window.gameObject.activeSelf);
        Assert.True(menu.activeSelf);
        Assert.Equal(new[] { true, true, true, false }, stars.Select(s => s.activeSelf));
        Assert.True(Profile.IsAchievementComplete("ACHIEVEMENTS_5"));
    }

    [Fact]
    public void AnAchievementAlreadyCompletedIsNotQueuedAgain()
    {
        // With the level-7 ending already done, winning queues nothing: the popup stays closed,
        // the menu opens straight away, and the count stays at this single achievement.
        LevelSeven("LEVEL_7_SECOND_ENDING");

        Assert.False(window.gameObject.activeSelf);
        Assert.True(menu.activeSelf);
        Assert.Equal(1, Profile.GetAchievementsCount());
    }

    [Fact]
    public void TheAchievementListOnTheMapShowsWhatIsDone()
    {
        // Three separate sprite objects let Assert.Same tell which sprite each image received.
        Sprite gold = new Sprite(), gray = new Sprite(), unlocked = new Sprite();
        Image cup1 = null, cup2 = null, icon = null;
        AchievementListOpener opener = null;
        GameObject list = null, tip = null;
        AchievementView view = null;
        Host.Load(() =>
        {
            Managers();
            tip = new GameObject("Tip");
            Add<Tooltip>(new GameObject("Tooltip"), "panel", tip, "text", tip.AddComponent<TextMeshProUGUI>());
            view = Add<AchievementView>(new GameObject("Bridges"), "achievement", Achievements.BRIDGES_10, "unlockedSprite", unlocked);
            icon = view.gameObject.AddComponent<Image>();
            var other = Add<AchievementView>(new GameObject("Bonuses"), "achievement", Achievements.USE_BONUS_10);
            other.gameObject.AddComponent<Image>();
            AchievementInList Row(out Image cup)
            {
                var row = new GameObject("Row");
                cup = row.AddComponent<Image>();
                return Add<AchievementInList>(row, "cupImage", cup, "text", row.AddComponent<TextMeshProUGUI>(),
                    "goldCupSprite", gold, "grayCupSprite", gray);
            }
            list = new GameObject("List");
            var rewards = new RewardForAchievement { Achievement = Achievements.BRIDGES_10, Reward = 5 };
            Add<AchievementList>(list, "achievementLists", new[] { Row(out cup1), Row(out cup2) },
                "rewardTable", Asset<RewardTable>("Rewards", "rewards", new[] { rewards }));
            list.SetActive(false);
            opener = Add<AchievementListOpener>(new GameObject("Opener"), "achievementViews", new[] { view, other },
                "AchievementList", list.GetComponent<AchievementList>());
            // The view is switched off during the load and on again only after BRIDGES_10 is
            // completed, so the unlocked sprite checked next must come from the view reacting to
            // being enabled.
            view.gameObject.SetActive(false);
        });
        Profile.CompleteAchievement("BRIDGES_10");
        view.gameObject.SetActive(true);
        Assert.Same(unlocked, icon.sprite);

        // The first row turns gold because BRIDGES_10 is done; the second row, which shows
        // USE_BONUS_10, stays gray.
        opener.ShowList();
        Assert.True(list.activeSelf);
        Assert.Same(gold, cup1.sprite);
        Assert.Same(gray, cup2.sprite);
        Assert.Equal("Use bonuses ten times", cup2.GetComponent<TextMeshProUGUI>().text);

        // Hovering over the Bridges view opens the tooltip panel with that achievement's
        // description, and leaving it closes the panel again.
        view.OnPointerEnter(new PointerEventData());
        Assert.True(tip.activeSelf);
        Assert.Equal("Restore ten bridges", tip.GetComponent<TextMeshProUGUI>().text);
        view.OnPointerExit(new PointerEventData());
        Assert.False(tip.activeSelf);
    }

    [Fact]
    public void TheAchievementTutorialLeadsStepByStep()
    {
        var arrows = new[] { new GameObject("Arrow0"), new GameObject("Arrow1"), new GameObject("Arrow2") };
        AchievementTutorial tutorial = null;
        GameObject dialog = null, blocker = null;
        RectTransform map = null;
        Host.Load(() =>
        {
            Managers();
            foreach (var arrow in arrows) arrow.SetActive(false);
            blocker = new GameObject("Blocker");
            blocker.SetActive(false);
            map = (RectTransform)new GameObject("Map", typeof(RectTransform)).transform;
            Add<Map.Map>(map.gameObject, "inputBlocker", blocker);
            Add<MapFocus>(map.gameObject, "map", map);
            var target = (RectTransform)Child(map.gameObject, "Buildings", typeof(RectTransform)).transform;
            // The target sits at x 300 inside the map, and the first assertion expects the map at
            // x -300, which moves the target back to the map's origin.
            target.anchoredPosition = new Vector2(300, -100);
            dialog = new GameObject("Dialog");
            var window = Add<DialogWindow>(dialog, "textLabel", dialog.AddComponent<TextMeshProUGUI>());
            var hint = Add<MetaTutorialArrowOnMap>(new GameObject("ShopHint"), "dialog", new GameObject("HintDialog"),
                "firstItem", Asset<EquipItem>("HeadQueen", "Price", 3));
            tutorial = Add<AchievementTutorial>(new GameObject("Tutorial"), "arrows", arrows, "dialogWindow", window,
                "firstQuest", Asset<QuestTable>("Quest1", "thresholds", new[] { 1 }), "questButton", new GameObject("Quests"),
                "metaArrow", hint, "targetForTutorialFocus", target);
        });
        // A Quest1 count of 1 reaches the single threshold of 1 in the QuestTable asset named
        // Quest1, and the tutorial's first dialog reports this as an unlocked quest achievement.
        Profile.SavePersistentResourceCount("tutorial", 1);
        Profile.SavePersistentResourceCount("Quest1", 1);
        Host.Run(0.1f);

        Assert.True(arrows[0].activeSelf);
        Assert.Equal("You have unlocked a quest achievement! Open the buildings to see it.", dialog.GetComponent<TextMeshProUGUI>().text);
        Assert.True(blocker.activeSelf);
        Assert.Equal(-300f, map.anchoredPosition.x);

        // Clicking target 1 while step 0 is waiting changes nothing; only a click on the matching
        // index advances the tutorial.
        tutorial.ClickOnTarget(1);
        Assert.True(arrows[0].activeSelf);
        tutorial.ClickOnTarget(0);
        Assert.False(arrows[0].activeSelf);
        Assert.False(dialog.activeSelf);
        Assert.False(blocker.activeSelf);
        // Finishing the first step stores 1 under AchievementTutorial in the profile, and the
        // dialog and blocker close.
        Assert.Equal(1f, Profile.GetPersistentResourceCount("AchievementTutorial"));

        // In the next step a click on target 1 shows arrow 2 and the quest dialog and brings back
        // the input blocker.
        tutorial.ClickOnTarget(1);
        Assert.True(arrows[2].activeSelf);
        Assert.Equal("Complete quests to earn more rewards.", dialog.GetComponent<TextMeshProUGUI>().text);
        Assert.True(blocker.activeSelf);
    }
}
