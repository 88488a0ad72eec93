/*
 * Tests how TaskManager tasks move a worker between its base and work objects. Forest builds the
 * shared level and subscribes to TaskInQueueEvent only after its frame, collecting each ended task
 * in ended. The tests trace the worker's state names and position against Host.Run time: run to
 * the tree, work for the chop duration, return to base and deliver gold.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.TaskManagement;
using Level;
using UnityEngine;
using Xunit;

public class TaskTests : LevelTest
{
    /// <summary>
    /// One-second chop task shared by all tests.
    /// </summary>
    private readonly Task chop = Asset<Task>("Chop", "duration", 1f);
    private readonly List<TaskInQueue> ended = new List<TaskInQueue>();
    private CleopatraLevel level;
    private LevelObject tree;

    /// <summary>
    /// A base at 0, a worker there, and a tree at 4 that gives 5 gold a task.
    /// </summary>
    private WorkerComponent Forest()
    {
        WorkerComponent worker = null;
        Host.Load(() =>
        {
            Managers();
            level = Level(Config(Gold, 10));
            Base();
            worker = Worker();
            tree = Thing("Tree", "Idle", new Vector3(4, 0, 0), typeof(WorkComponent));
            Add<ObjectProducerComponent>(tree.gameObject, "product", Count(Gold, 5));
        });
        Host.Frame();
        EventManager.Instance.AddEventListener<TaskInQueueEvent>(e => ended.Add(e.Target));
        return worker;
    }

    [Fact]
    public void TasksStartFromStatesAndTaskEndsSwitchStates()
    {
        var worker = Forest();
        var lever = Thing("Lever", "Up");
        Add<AssignTask>(lever.gameObject, "targetState", "Pulled", "task", chop, "taskInitiator", tree);
        Add<SwitcherComponent>(tree.gameObject, "turnOff", chop, "state", "Cut", "targetObject", tree);
        Host.Frame();

        // Pulling the lever assigns chop on the tree; the switcher puts the tree in Cut when chop
        // ends.
        lever.CurrentStateName = "Pulled";
        Host.Run(1);
        Assert.Equal("RunToTask", worker.LevelObject.CurrentStateName);
        // Halfway after 1 second: the worker moves 2 units per second, so it reaches the tree at x
        // 4 after 2 seconds.
        Assert.Equal(2f, worker.transform.position.x, 1);
        Host.Run(1.5f);
        Assert.Equal("Work", worker.LevelObject.CurrentStateName);
        // Work starts at 2 seconds and the 1 second chop ends by 3.5; gold is only added once the
        // worker is back at base at x 0, 2 seconds later.
        Host.Run(1);
        Assert.Equal("Cut", tree.CurrentStateName);
        Assert.Equal("WaitBase", worker.LevelObject.CurrentStateName);
        Assert.Single(ended);
        Assert.Equal(0, level.GetResourceCount(Gold));
        Host.Run(2);
        Assert.Equal("AtBase", worker.LevelObject.CurrentStateName);
        Assert.Equal(Vector3.zero, worker.transform.position);
        Assert.Equal(5, level.GetResourceCount(Gold));
    }

    [Fact]
    public void ACancelledTaskRaisesNoEndEventAndFreesItsWorker()
    {
        var worker = Forest();
        TaskManager.Instance.AddTask(tree, chop);
        Host.Run(2.5f);
        Assert.Equal("Work", worker.LevelObject.CurrentStateName);

        // Cancelling mid-work must raise no end event, add no gold and send the worker home
        // without a task; a new task is taken up within one frame.
        tree.GetComponent<WorkComponent>().CancelCurrentTask();
        Host.Run(4);

        Assert.Empty(ended);
        Assert.Null(worker.CurrentTask);
        Assert.Equal("AtBase", worker.LevelObject.CurrentStateName);
        Assert.Equal(0, level.GetResourceCount(Gold));
        TaskManager.Instance.AddTask(tree, chop);
        Host.Frame();
        Assert.Equal("RunToTask", worker.LevelObject.CurrentStateName);
    }

    [Fact]
    public void ATaskWaitsWhileNoWorkerIsAtBase()
    {
        var worker = Forest();
        // Two tasks for the single worker: the first ends by 3 seconds, and the second waits until
        // the worker is back at base before it starts.
        TaskManager.Instance.AddTask(tree, chop);
        TaskManager.Instance.AddTask(tree, chop);
        Host.Run(4.5f);
        Assert.Single(ended);
        Assert.Equal("WaitBase", worker.LevelObject.CurrentStateName);

        Host.Run(2);
        Assert.Equal("RunToTask", worker.LevelObject.CurrentStateName);
        Host.Run(3);
        Assert.Equal(2, ended.Count);
    }
}
