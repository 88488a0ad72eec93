/*
 * Tests UI windows in a loaded level: the briefing shown at the start, quest tables fed by tasks,
 * bonuses and resources together with their popup, and small helpers that react to enable,
 * disable, Escape, hover and clicks. Two tests set Time.timeScale to 0 before running time and
 * still expect timed results. Static close handlers are attached only around the calls whose
 * raises are being counted.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils;
using Level;
using Level.Bonuses;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WindowTests : LevelTest
{
    [Fact]
    public void TheBriefingShowsTheGoalsAndMarksItsClose()
    {
        Briefing briefing = null;
        TextMeshProUGUI title = null, devTime = null, goal1 = null, goal2 = null;
        GameObject dim = null;
        int closed = 0;
        System.Action onClose = () => closed++;
        Host.Load(() =>
        {
            Managers();
            var config = Config(Gold, 10);
            // A second goal reuses the first goal's trigger with a needed count of 2 and its own
            // description, so the briefing gets two rows for one trigger.
            var first = System.Linq.Enumerable.First(config.WinConditions);
            var second = Host.Set(Host.Set(new LevelGoal(), "trigger", first.Trigger), "neededCount", 2);
            Host.Set(config, "winConditions", new[] { first, Host.Set(second, "goalDescription", "lgg") });
            Level(config);
            dim = new GameObject("Dim");
            Add<BlackRect>(new GameObject("BlackRect"), "rect", dim);
            var go = new GameObject("Briefing");
            // Goal builds one BriefingGoal with an Image and a text component, and hands the text
            // back through out so the test can read it later.
            BriefingGoal Goal(out TextMeshProUGUI text)
            {
                var g = new GameObject("Goal");
                text = g.AddComponent<TextMeshProUGUI>();
                return Add<BriefingGoal>(g, "image", g.AddComponent<Image>(), "text", text);
            }
            var dev = new GameObject("DevTime");
            devTime = dev.AddComponent<TextMeshProUGUI>();
            briefing = Add<Briefing>(go, "title", title = go.AddComponent<TextMeshProUGUI>(), "goals", new[] { Goal(out goal1), Goal(out goal2) },
                "briefingDevTime", Add<BriefingDevTime>(dev, "text", devTime), "briefingResource", Asset<Resource>("Briefing"));
        });
        // The handler is attached while the briefing opens and again around Close, so closed
        // equals 1 only if opening raises nothing and Close raises once.
        Briefing.BriefingCloseHandler += onClose;
        // Even with timeScale at 0, the briefing is expected to be open and filled in after 1.6
        // seconds.
        Time.timeScale = 0;
        Host.Run(1.6f);
        Briefing.BriefingCloseHandler -= onClose;

        Assert.Same(briefing, Window.CurrentWindow);
        Assert.True(dim.activeSelf);
        Assert.Equal("Level 1", title.text);
        Assert.Equal("Collect gold. (0 / 10)", goal1.text);
        // The second goal's counts are joined by no-break spaces, while the first goal's use plain
        // spaces.
        Assert.Equal("Collect gold. (0\u00A0/\u00A02)", goal2.text);
        Assert.Equal("Developer's time: <b>00:30</b>", devTime.text);

        Briefing.BriefingCloseHandler += onClose;
        briefing.Close();
        Briefing.BriefingCloseHandler -= onClose;
        Assert.Equal(1, closed);
        // Closing is expected to store a persistent Briefing count of 1 and to hide both the
        // window and the Dim rect.
        Assert.Equal(1f, Profile.GetPersistentResourceCount("Briefing"));
        Assert.False(briefing.gameObject.activeSelf);
        Assert.False(dim.activeSelf);
        Assert.Null(Window.CurrentWindow);
    }

    [Fact]
    public void QuestsCountTasksBonusesAndResources()
    {
        // Thresholds 1, 5 and 10 are all passed by the final count of 12, which is why three
        // achievements are expected unlocked.
        var quest = Asset<QuestTable>("Quest1", "thresholds", new[] { 1, 5, 10 });
        var chop = Asset<Task>("Chop", "duration", 1f);
        var bonus = Asset<Bonus>("Speed", "duration", 1f);
        LevelObject tree = null;
        Button button = null;
        TextMeshProUGUI label = null;
        Host.Load(() =>
        {
            Managers();
            Level(Config(Gold, 100));
            Base();
            Worker();
            tree = Thing("Tree", "Idle", new Vector3(4, 0, 0));
            Add<ObjectProducerComponent>(tree.gameObject, "product", Count(Gold, 5));
            button = new GameObject("Bonus").AddComponent<Button>();
            Add<BonusButton>(button.gameObject, "bonus", bonus);
            var quests = new GameObject("Quests");
            Add<QuestController>(quests, "quest", quest, "acceptableTasks", new[] { chop });
            Add<QuestControllerBonuses>(quests, "quest", quest, "acacceptableBonuses", new[] { bonus });
            Add<QuestControllerResources>(quests, "quest", quest, "targetResource", Gold);
            // The popup starts at x=-260 and is expected to have slid to x=-5 once the quest
            // counts arrive.
            var popup = new GameObject("Popup", typeof(RectTransform));
            ((RectTransform)popup.transform).anchoredPosition = new Vector2(-260, 0);
            label = popup.AddComponent<TextMeshProUGUI>();
            Add<QuestPopUpWindow>(popup, "speed", 5f, "delay", 3f, "countLabel", label, "icon", popup.AddComponent<Image>());
        });
        Host.Frame();

        // The clicked bonus, the Chop task and the gold produced over 11 seconds are expected to
        // add up to 12 on Quest1; the Other task is not in acceptableTasks.
        button.OnPointerClick(new PointerEventData());
        TaskManager.Instance.AddTask(tree, Asset<Task>("Other", "duration", 1f));
        TaskManager.Instance.AddTask(tree, chop);
        Host.Run(11);

        Assert.Equal(12f, Profile.GetPersistentResourceCount("Quest1"));
        Assert.Equal(3, quest.GetUnlockedAchievementsCount());
        Assert.Equal("+5", label.text);
        Assert.Equal(-5f, ((RectTransform)label.transform).anchoredPosition.x);
        Host.Run(0.4f);
        quest.AddCount(1); // a quest done while the popup slides out
        Host.Run(1);
        // After the extra count the popup is still expected at x=-5.
        Assert.Equal(-5f, ((RectTransform)label.transform).anchoredPosition.x);
    }

    [Fact]
    public void UiHelpersActOnEnableDisableKeysAndHover()
    {
        var log = new List<string>();
        UnityEvent Logging(string entry)
        {
            var e = new UnityEvent();
            e.AddListener(() => log.Add(entry));
            return e;
        }
        GameObject panel = null, tooltip = null, difficulty = null;
        Button escape = null, change = null;
        MetaButtonTooltip hover = null;
        Host.Load(() =>
        {
            Managers();
            panel = new GameObject("Panel");
            // ActionOnEnable gets a 0.5-second delay, and the 0.6-second run at timeScale 0 is
            // still expected to log enabled.
            Add<ActionOnEnable>(panel, "_event", Logging("enabled"), "delay", 0.5f);
            Add<ActionOnDisable>(panel, "_event", Logging("disabled"));
            escape = new GameObject("Back").AddComponent<Button>();
            escape.onClick.AddListener(() => log.Add("escape"));
            escape.gameObject.AddComponent<EscapeButton>();
            tooltip = new GameObject("Tooltip");
            hover = Add<MetaButtonTooltip>(new GameObject("Shop"), "tooltipMeta", tooltip);
            difficulty = new GameObject("Difficulty");
            difficulty.SetActive(false);
            change = new GameObject("Change").AddComponent<Button>();
            Add<OpenWindowChangeDifficult>(change.gameObject, "windowChangeDifficult", difficulty);
        });
        Time.timeScale = 0;
        Host.Run(0.6f);
        panel.SetActive(false);
        // Escape is released once with no window and once with a Window shown, and across the two
        // releases only one escape entry is expected.
        Host.Release(KeyCode.Escape);
        Host.Frame();
        new GameObject("Window").AddComponent<Window>().Show();
        Host.Release(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(new[] { "enabled", "disabled", "escape" }, log);

        hover.OnPointerEnter(new PointerEventData());
        Assert.True(tooltip.activeSelf);
        hover.OnPointerExit(new PointerEventData());
        Assert.False(tooltip.activeSelf);

        // Before the mode is set to Hard the click leaves the difficulty window closed; after
        // GameMode.Hard the same click opens it.
        change.OnPointerClick(new PointerEventData());
        Assert.False(difficulty.activeSelf);
        Profile.GameMode = GameMode.Hard;
        change.OnPointerClick(new PointerEventData());
        Assert.True(difficulty.activeSelf);
    }
}
