using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using Level;
using Profile;
using UnityEngine;

/// <summary>
/// Builds a level scene as the game loads one: the managers, then a CleopatraLevel with its config.
/// </summary>
public abstract class LevelTest : HostTest
{
    protected readonly Resource Gold = Asset<Resource>("Gold");

    protected static CleopatraPlayerProfile Profile => ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();

    protected static GameObject Managers()
    {
        var go = new GameObject("Managers");
        go.AddComponent<EventManager>();
        go.AddComponent<ProfileManager>();
        go.AddComponent<LocalizationManager>();
        return go;
    }

    protected static ResourceValue Count(Resource resource, float count) => new ResourceValue { Resource = resource, Count = count };

    /// <summary>
    /// Won by holding goalCount of the resource; the level counts it from zero itself.
    /// </summary>
    protected static CleopatraLevelConfig Config(Resource goal, int goalCount, string levelNum = "1", params object[] fields)
    {
        var trigger = Asset<ResourceValueTrigger>("Trigger", "resource", goal, "resourceCount", goalCount);
        var condition = Host.Set(Host.Set(new LevelGoal(), "trigger", trigger), "goalDescription", "lgg");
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
