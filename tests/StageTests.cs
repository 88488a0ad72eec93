/*
 * Tests a level's switch to its second stage. The scene holds two bases, two workers with
 * SwitchBaseComponent, rocks for each stage, a blocker, a fade animator and a LevelSwitcher with
 * timed pauses; after setup the test records bonus events and task end events. Raising the Stage
 * resource to 1 drives the timeline traced through the asserts: tasks dropped and bases swapped,
 * then the fade, then the workers at the new base with the second stage objects shown.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Level;
using UnityEngine;
using Xunit;

public class StageTests : LevelTest
{
    [Fact]
    public void TheLevelSwitchesToItsSecondStageAndBase()
    {
        var stage = Asset<Resource>("Stage");
        var speed = Asset<Bonus>("Speed");
        CleopatraLevel level = null;
        GameObject base1 = null, base2 = null, rock1 = null, rock2 = null, blocker = null, menu = null;
        WorkerComponent worker = null, worker2 = null;
        Animator fader = null;
        Host.Load(() =>
        {
            Managers();
            level = Level(Config(Gold, 10, "1", "onLevelResources", new[] { Count(Gold, 0), Count(stage, 0) }));
            base1 = Base("Base1");
            // Second base at x 10, inactive until the switch; the first worker ends at its
            // position.
            base2 = Base("Base2", 10);
            base2.SetActive(false);
            worker = Worker();
            worker.gameObject.AddComponent<SwitchBaseComponent>();
            worker2 = Worker("Worker2");
            worker2.gameObject.AddComponent<SwitchBaseComponent>();
            rock1 = new GameObject("Rock1");
            rock2 = new GameObject("Rock2");
            rock2.SetActive(false);
            blocker = new GameObject("Blocker");
            fader = new GameObject("Fader").AddComponent<Animator>();
            menu = new GameObject("Menu");
            Add<Level.ContextMenu.ContextMenu>(new GameObject("ContextMenu"), "menu", menu);
            Add<LevelSwitcher>(new GameObject("Switcher"), "speedBonus", speed, "bases1", new[] { base1 }, "bases2", new[] { base2 },
                "objects1", new[] { rock1 }, "objects2", new[] { rock2 }, "pauseBeforeTransition1", 1f, "pauseAfterSwitchingBase", 1f,
                "runToNewBaseTime", 2f, "resourceValue1", Count(stage, 1), "resourceValue2", Count(Asset<Resource>("Back"), 1),
                "blocker1_2", blocker, "animator", fader);
        });
        Host.Frame();
        var events = new List<string>();
        EventManager.Instance.AddEventListener<BonusEvent>(e => events.Add(e.EventSubtype.ToString()));
        EventManager.Instance.AddEventListener<TaskInQueueEvent>(e => events.Add("task ended"));
        // Two chops on a tree at x 4 keep the worker busy when the stage changes.
        var tree = Thing("Tree", "Idle", new Vector3(4, 0, 0), typeof(WorkComponent));
        var chop = Asset<Task>("Chop", "duration", 5f);
        TaskManager.Instance.AddTask(tree, chop);
        TaskManager.Instance.AddTask(tree, chop);
        var hut = new GameObject("Hut");
        hut.AddComponent<UpgradableComponent>();
        // 2.5 seconds let the worker reach the tree and start work.
        Host.Run(2.5f);
        Assert.Equal("Work", worker.LevelObject.CurrentStateName);

        level.ModifyResourceCount(stage, 1);
        // After the 1 second pause the bases swap and the blocker goes, and neither the tree nor
        // either worker still holds a task.
        Host.Run(1.1f);
        Assert.False(base1.activeSelf);
        Assert.True(base2.activeSelf);
        Assert.False(blocker.activeSelf);
        Assert.Equal("WaitBase", worker.LevelObject.CurrentStateName);
        Assert.Null(tree.GetComponent<WorkComponent>().CurrentTask);
        Assert.All(new[] { worker, worker2 }, w => Assert.Null(w.CurrentTask));

        // One more second starts the fade; 2.1 seconds later the speed bonus has started and
        // ended, and the events list holds no task end, so the dropped chops never count as ended.
        Host.Run(1);
        Assert.True(fader.GetCurrentAnimatorStateInfo(0).IsName("FadeScreen"));
        Host.Run(2.1f);
        Assert.Equal(new[] { "BonusStart", "BonusEnd" }, events);
        Assert.False(menu.activeSelf);
        Assert.False(rock1.activeSelf);
        // The hut with an UpgradableComponent is deactivated by the switch along with the first
        // stage rock.
        Assert.False(hut.activeSelf);
        Assert.True(rock2.activeSelf);
        Assert.True(fader.GetCurrentAnimatorStateInfo(0).IsName("UnFadeScreen"));
        Assert.All(new[] { worker, worker2 }, w => Assert.Equal("AtBase", w.LevelObject.CurrentStateName));
        Assert.Equal(new Vector3(10, 0, 0), worker.transform.position);
    }
}
