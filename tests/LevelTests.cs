/*
 * Plays the LevelTest level to its gold goal in different game modes and run times. It checks
 * completion, the stars reported through the static LevelCompletedHandler, and what the profile
 * keeps and pays. The handler is added in the constructor and removed in Dispose, so each test
 * sees only its own completions.
 */
using System.Collections.Generic;
using Belmera.Game.Level;
using Level;
using UnityEngine;
using Xunit;

public class LevelTests : LevelTest
{
    private readonly List<int> completed = new List<int>();

    public LevelTests() => CleopatraLevel.LevelCompletedHandler += completed.Add;

    public override void Dispose()
    {
        // Removing completed.Add works because a new delegate for the same target and method
        // equals the one added.
        CleopatraLevel.LevelCompletedHandler -= completed.Add;
        base.Dispose();
    }

    private CleopatraLevel StartLevel(int mode)
    {
        CleopatraLevel level = null;
        Host.Load(() =>
        {
            Managers();
            level = Level(Config(Gold, 10));
        });
        // Set after the load, once the profile manager exists.
        Profile.GameMode = mode;
        return level;
    }

    private CleopatraLevel PlayLevel(int mode, float seconds, CleopatraLevel level = null)
    {
        level ??= StartLevel(mode);
        // Runs in half-second steps, then adds the 10 gold that meets the goal, so the level ends
        // at the given time.
        Host.Run(seconds, 0.5f);
        level.ModifyResourceCount(Gold, 10);
        return level;
    }

    [Fact]
    public void ALevelEndsWhenItsGoalIsMetAndIsScored()
    {
        var level = StartLevel(GameMode.Normal);
        var conditions = new List<LevelCondition>();
        Host.Run(40, 0.5f);
        // Listening starts at 40 s, so only conditions met afterwards are counted.
        Belmera.Common.Events.EventManager.Instance.AddEventListener<LevelConditionEvent>(e => conditions.Add(e.Target));

        // 6 gold leaves the goal of 10 unmet; the next 4 reach it exactly.
        level.ModifyResourceCount(Gold, 6);
        Assert.False(level.Complete);
        level.ModifyResourceCount(Gold, 4);

        Assert.True(level.Complete);
        Assert.Single(conditions);
        Assert.Equal(new[] { 3 }, completed);
        var result = Profile.GetLevelResult("Level 1");
        Assert.True(result.Complete);
        // Finished at 40 s, past the 30 s developer time and under the 60 s three-star time.
        Assert.Equal(3, result.StarsCount);
        Assert.Equal(3f, Profile.GetPersistentResourceCount("Stars"));
    }

    [Fact]
    public void LevelTimeStopsWhilePausedAndAtTheEnd()
    {
        var level = PlayLevel(GameMode.Normal, 2);
        Time.timeScale = 0;
        Assert.True(level.Paused);
        // Paused time does not count, and after the resume the finished level's time stays at 2 s.
        Host.Run(1);
        Assert.Equal(2f, level.CurrentLevelTime, 1);

        Time.timeScale = 1;
        Host.Run(1);
        Assert.Equal(2f, level.CurrentLevelTime, 1);
    }

    /// <summary>
    /// With the times from Config, mode 2 follows them: 40 s is under 60 for three stars, 100 s
    /// falls between 90 and 120 for one, and 130 s is past 120 for none.
    /// </summary>
    [Theory]
    [InlineData(GameMode.Normal, 100, 3)]
    [InlineData(GameMode.Normal, 10, 5)]
    [InlineData(GameMode.Hard, 10, 5)]
    [InlineData(GameMode.Hard, 40, 4)]
    [InlineData(GameMode.Hard, 70, 0)]
    [InlineData(2, 40, 3)]
    [InlineData(2, 100, 1)]
    [InlineData(2, 130, 0)]
    public void StarsFollowTheGameModeAndTheTime(int mode, float seconds, int stars)
    {
        PlayLevel(mode, seconds);

        Assert.Equal(new[] { stars }, completed);
        Assert.Equal(stars == 5 ? 1f : 0f, Profile.GetPersistentResourceCount("ExtraStars"));
        Assert.Equal(mode == GameMode.Hard && stars > 0 ? 1 : 0, Profile.HardLevelsComplete);
    }

    [Fact]
    public void OnlyAnImprovementPaysStars()
    {
        var level = StartLevel(GameMode.Normal);
        var result = Profile.GetLevelResult("Level 1");
        result.Complete = true;
        result.StarsCount = 1;
        Profile.SavePersistentResourceCount("Stars", 4);

        PlayLevel(GameMode.Normal, 10, level);
        Assert.Equal(6f, Profile.GetPersistentResourceCount("Stars"));
        Assert.Equal(5, Profile.GetLevelResult("Level 1").StarsCount);

        Host.Reset("Level 1");
        PlayLevel(GameMode.Normal, 100);
        Assert.Equal(6f, Profile.GetPersistentResourceCount("Stars"));
        Assert.Equal(5, Profile.GetLevelResult("Level 1").StarsCount);

        Profile.GetLevelResult("Level 1").StarsCount = 4;
        Host.Reset("Level 1");
        PlayLevel(GameMode.Hard, 10);
        Assert.Equal(6f, Profile.GetPersistentResourceCount("Stars"));
    }
}
