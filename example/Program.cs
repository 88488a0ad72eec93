/*
 * Plays one level of the game from a console program, standing in for the Unity host. It builds
 * the level's scene when the scene load is reported, then logs worker states, gold counts,
 * hidden-object finds and level completion through event listeners. After that it closes the
 * briefing, clicks the hidden vase and queues two harvest tasks on the field. It steps the host
 * until the level is complete or the step cap runs out, then closes achievement popups and reads
 * the win menu's stars. The exit code is 0 only when the level is complete and the win menu is
 * shown.
 */
using System;
using System.IO;
using System.Linq;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils;
using Level;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part for one level, as Unity would: loads the level's scene, runs frames and
/// sends the clicks a player would, and prints the log.
/// </summary>
public static class Program
{
    private static readonly Resource Gold = Asset<Resource>("Gold");
    private static readonly Task Harvest = Asset<Task>("Harvest", "duration", 2f);
    private static LevelObject worker, field;
    private static GameObject vase, popup, menu;
    private static GameObject[] stars;
    private static TextMeshProUGUI[] briefingTexts;
    private static TextMeshProUGUI popupTitle;
    private static Button briefingClose, popupClose;

    public static int Main(string[] args)
    {
        Host.Reset();
        Host.Echo = true;
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "example-" + Guid.NewGuid().ToString("N"));
        // Subscribed before LoadScene so that BuildLevel creates the scene's objects when the load
        // is reported.
        SceneManager.sceneLoaded += (scene, mode) => BuildLevel();
        SceneManager.LoadScene("Level 7");
        Host.Frame();
        // The cast holds because BuildLevel adds a CleopatraLevel as the scene's level.
        var level = (CleopatraLevel)Belmera.Game.Level.Level.Instance;
        EventManager.Instance.AddEventListener<LevelObjectEvent>(e =>
        {
            if (e.Target == worker) Say($"worker: {worker.CurrentStateName}");
        });
        EventManager.Instance.AddEventListener<ResourceValueEvent>(e =>
        {
            // Level.ModifyResourceCount sends this event with the new total, so each finished
            // harvest logs the running gold count.
            if (e.Target.Resource == Gold) Say($"gold: {e.Target.Count}");
        });
        MetaObject.HiddenObjectFoundHandler += count => Say($"hidden objects found: {count}");
        CleopatraLevel.LevelCompletedHandler += count => Say($"goal met: level complete with {count} stars");

        Host.Run(2);
        // The texts come out in the order BuildLevel filled briefingTexts: title, goal, then
        // developer time.
        Say("briefing: " + string.Join(" | ", briefingTexts.Select(t => t.text)));
        Click(briefingClose);

        Say("player clicks the hidden vase");
        vase.SendMessage("OnMouseDown");
        Say("player sends workers to the field twice");
        // The field sits at x 4 and the worker starts at x 0 with speed 2, so each run there or
        // back takes 2 s. With the task's 2 s of work, each harvest picks the field's 5 gold, and
        // two harvests reach the 10 that the goal's trigger is set to.
        TaskManager.Instance.AddTask(field, Harvest);
        TaskManager.Instance.AddTask(field, Harvest);
        // Capped at 60 calls so the program still ends if the goal never fires.
        for (int i = 0; i < 60 && !level.Complete; i++) Host.Run(0.5f);

        Host.Frame();
        // Each click calls popupWindow.Close, and the loop keeps reading titles for as long as the
        // popup stays active after a close.
        while (popup.activeSelf)
        {
            Say("achievement popup: " + popupTitle.text);
            Click(popupClose);
        }
        // Counts the five star objects whose own active flag is set.
        var lit = stars.Count(star => star.activeSelf);
        // With 3 lit stars this prints "***". The profile count is read under the resource name
        // "Stars".
        Say($"win menu: {new string('*', lit)} ({lit} stars); profile stars: {ProfileManager.Instance.GetActiveProfile<Profile.CleopatraPlayerProfile>().GetPersistentResourceCount("Stars")}");
        Host.Echo = false;
        return level.Complete && menu.activeSelf ? 0 : 1;
    }

    /// <summary>
    /// Time.time is printed 5 characters wide with one decimal, so 12.5 s gives "[ 12.5s] ".
    /// </summary>
    private static void Say(string line) => Debug.Log($"[{Time.time,5:F1}s] {line}");

    private static void Click(Button button) => button.OnPointerClick(new PointerEventData());

    private static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        // The name matters, because Level stores any resource its config does not list in the
        // profile under resource.name.
        return Set(asset, fields);
    }

    private static T Set<T>(T target, params object[] fields)
    {
        // Fields come as name and value pairs. An odd count fails on the last name, because there
        // is no value after it.
        for (int i = 0; i < fields.Length; i += 2) Host.Set(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    private static T Add<T>(GameObject go, params object[] fields) where T : Component => Set(go.AddComponent<T>(), fields);

    /// <summary>
    /// Every object gets a RectTransform so UI code, and the anchoredPosition cast in BuildLevel,
    /// can use it. Passing no parent leaves the object at the scene root.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, float x = 0, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent?.transform);
        go.transform.position = new Vector3(x, 0, 0);
        go.SetActive(active);
        return go;
    }

    private static TextMeshProUGUI Text(string name, GameObject parent) => Make(name, parent).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// The scene of level 7, as its scene file would have it.
    /// </summary>
    private static void BuildLevel()
    {
        // The manager singletons are created before any object that reaches them through Instance.
        var managers = Make("Managers");
        managers.AddComponent<EventManager>();
        managers.AddComponent<ProfileManager>();
        managers.AddComponent<LocalizationManager>();
        managers.AddComponent<TaskManager>();
        managers.AddComponent<AudioManager>();

        Resource charm = Asset<Resource>("LevelCharm"), charmLevel = Asset<Resource>("CharmLevel");
        var goal = Set(new LevelGoal(), "trigger", Asset<ResourceValueTrigger>("Gold10", "resource", Gold, "resourceCount", 10),
            "goalDescription", "lgg");
        // Gold, charm and charmLevel start at 0 and are counted by the level itself. The goal
        // above is the level's only win condition.
        Add<CleopatraLevel>(Make("Level"), "levelConfig", Asset<CleopatraLevelConfig>("Level 7", "levelNum", "7",
            "onLevelResources", new[] { Gold, charm, charmLevel }.Select(r => new ResourceValue { Resource = r }),
            "winConditions", new[] { goal }, "developerTime", 8f, "threeStarsTime", 60f, "twoStarsTime", 90f, "oneStarTime", 120f));

        // WorkerComponent finds the base by this tag and runs back to its position, x 0.
        Make("Base").tag = "Base";
        // The worker starts in "AtBase", the state WorkerComponent needs before it counts as free.
        worker = Add<LevelObject>(Make("Worker"), "initialState", "AtBase");
        Add<NavGraphAgent>(worker.gameObject, "speed", 2f);
        worker.gameObject.AddComponent<RunnerComponent>();
        worker.gameObject.AddComponent<WorkerComponent>();
        field = Add<LevelObject>(Make("Field", null, 4), "initialState", "Idle");
        field.gameObject.AddComponent<WorkComponent>();
        Add<ObjectProducerComponent>(field.gameObject, "product", new ResourceValue { Resource = Gold, Count = 5 });

        var dim = Make("Dim", null, 0, false);
        Add<BlackRect>(Make("BlackRect"), "rect", dim);
        // The briefing is created inactive, so its components only wake once it is activated
        // below, after all their fields are set.
        var briefing = Make("Briefing", null, 0, false);
        var goalView = Make("Goal", briefing);
        var devTime = Make("DevTime", briefing);
        briefingTexts = new[] { Text("Title", briefing), goalView.AddComponent<TextMeshProUGUI>(), devTime.AddComponent<TextMeshProUGUI>() };
        var briefingWindow = Add<Briefing>(briefing, "title", briefingTexts[0],
            "goals", new[] { Add<BriefingGoal>(goalView, "image", goalView.AddComponent<Image>(), "text", briefingTexts[1]) },
            "briefingDevTime", Add<BriefingDevTime>(devTime, "text", briefingTexts[2]), "briefingResource", Asset<Resource>("Briefing"));
        briefingClose = Make("Close", briefing).AddComponent<Button>();
        // The close button calls the briefing window's Close.
        briefingClose.onClick.AddListener(briefingWindow.Close);
        briefing.SetActive(true);

        var meter = Make("CharmMeter");
        // The meter is given charm thresholds that rise from 0 to 150.
        Add<CharmMeter>(meter, "charmLevels", new[] { 0, 10, 30, 60, 100, 150 }, "persistentCharmResource", Asset<Resource>("CharmScore"),
            "onLevelCharmResource", charm, "charmLevelResource", charmLevel, "barImage", meter.AddComponent<Image>(),
            "charmLevelText", Text("Level", meter), "charmCountText", Text("Count", meter));

        new GameObject("Achievements").AddComponent<AchievementCounter>();
        // The popup stays hidden until something activates it. Main reads its title and clicks its
        // Close button.
        popup = Make("Popup", null, 0, false);
        var popupWindow = Add<AchievementWindow>(popup, "title", popupTitle = Text("Title", popup));
        popupClose = Make("Close", popup).AddComponent<Button>();
        popupClose.onClick.AddListener(popupWindow.Close);
        Add<AchievementWindowsController>(Make("Popups"), "window", popupWindow);
        var winMenu = Make("WinMenu");
        // The menu starts inactive under WinMenu. The exit code requires it to be active at the
        // end.
        menu = Make("Menu", winMenu, 0, false);
        stars = Enumerable.Range(1, 5).Select(i => Make("Star" + i, menu)).ToArray();
        Add<WinMenu>(winMenu, "menu", menu, "stars", stars);

        // The vase is clicked directly through SendMessage("OnMouseDown") in Main.
        vase = Make("Vase", null, -3);
        Add<MetaObject>(vase, "resourceName", "HiddenObject", "metaResources", new[] { Asset<Resource>("HiddenObject7") });
        var found = Make("HiddenObjectWindow");
        ((RectTransform)found.transform).anchoredPosition = new Vector2(-260, 0);
        Add<HiddenObjectWindow>(found, "speed", 5f, "delay", 1f);
    }
}
