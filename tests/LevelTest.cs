/*
 * Gives level tests helpers that build a scene in code: the four managers, level objects with an
 * initial state, a worker, a base, resource counts and a level config with star times. The helpers
 * run inside Host.Load. Profile is usable only once Managers has added the ProfileManager.
 */
using System;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Level;
using Profile;
using UnityEngine;

/// <summary>
/// Builds a level scene as the game loads one: the managers, then a CleopatraLevel with its config.
/// </summary>
public abstract class LevelTest : HostTest
{
    /// <summary>
    /// A fresh resource asset for each test instance, used as the usual level goal.
    /// </summary>
    protected readonly Resource Gold = Asset<Resource>("Gold");

    protected static CleopatraPlayerProfile Profile => ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();

    /// <summary>
    /// All four managers sit on one object, and tests reach them through their Instance properties.
    /// </summary>
    protected static GameObject Managers()
    {
        var go = new GameObject("Managers");
        go.AddComponent<EventManager>();
        go.AddComponent<ProfileManager>();
        go.AddComponent<LocalizationManager>();
        go.AddComponent<TaskManager>();
        return go;
    }

    protected static LevelObject Thing(string name, string state, Vector3 position = default, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.position = position;
        return Add<LevelObject>(go, "initialState", state);
    }

    /// <summary>
    /// A worker standing at base, running two units a second.
    /// </summary>
    protected static WorkerComponent Worker(string name = "Worker", float x = 0)
    {
        var unit = Thing(name, "AtBase", new Vector3(x, 0, 0), typeof(NavGraphAgent), typeof(RunnerComponent));
        // The speed is set on the agent after the agent is created with the object.
        Host.Set(unit.GetComponent<NavGraphAgent>(), "speed", 2f);
        return unit.gameObject.AddComponent<WorkerComponent>();
    }

    protected static GameObject Base(string name = "Base", float x = 0)
    {
        // Only a tag and a position mark the base.
        var go = new GameObject(name) { tag = "Base" };
        go.transform.position = new Vector3(x, 0, 0);
        return go;
    }

    protected static ResourceValue Count(Resource resource, float count) => new ResourceValue { Resource = resource, Count = count };

    /// <summary>
    /// Won by holding goalCount of the resource; the level counts it from zero itself.
    /// </summary>
    protected static CleopatraLevelConfig Config(Resource goal, int goalCount, string levelNum = "1", params object[] fields)
    {
        // The goal trigger fires at goalCount of the goal resource; the config then starts that
        // resource at zero on the level.
        var trigger = Asset<ResourceValueTrigger>("Trigger", "resource", goal, "resourceCount", goalCount);
        var condition = Host.Set(Host.Set(new LevelGoal(), "trigger", trigger), "goalDescription", "lgg");
        // Star times in seconds are developer 30, four and three stars 60, two stars 90 and one
        // star 120. Pairs in fields are set after these, so they override them, as
        // onLevelResources does in the charm test.
        var config = Asset<CleopatraLevelConfig>("Config " + levelNum, "levelNum", levelNum,
            "onLevelResources", new[] { Count(goal, 0) }, "winConditions", new[] { condition },
            "developerTime", 30f, "fourStarsTime", 60f, "threeStarsTime", 60f, "twoStarsTime", 90f, "oneStarTime", 120f);
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(config, (string)fields[i], fields[i + 1]);
        }
        return config;
    }

    protected static CleopatraLevel Level(CleopatraLevelConfig config)
        => Add<CleopatraLevel>(new GameObject("Level"), "levelConfig", config);
}
