/*
 * Tests worker-side level features in a shared forest scene built by Forest: a base with one
 * worker and a tree at x=4 that produces 5 gold. Forest stores the level, tree and worker in
 * fields for the test bodies, takes extra setup through more, and runs one frame after loading.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.TaskManagement;
using Level;
using Level.Bonuses;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WorkerTests : LevelTest
{
    private readonly Task chop = Asset<Task>("Chop", "duration", 1f);
    private CleopatraLevel level;
    private LevelObject tree;
    private WorkerComponent worker;

    private void Forest(System.Action more)
    {
        Host.Load(() =>
        {
            Managers();
            level = Level(Config(Gold, 100));
            Base();
            worker = Worker("Worker1");
            tree = Thing("Tree", "Idle", new Vector3(4, 0, 0));
            Add<ObjectProducerComponent>(tree.gameObject, "product", Count(Gold, 5));
            more();
        });
        Host.Frame();
    }

    [Fact]
    public void TheViewsCountTheWorkersFreeAtBase()
    {
        // The active views are expected to match the workers counted free at base: two at first,
        // one once a chop task takes a worker, and two again after Worker3 arrives at AtBase and
        // the Stone object is destroyed.
        var views = new[] { new GameObject("View1"), new GameObject("View2"), new GameObject("View3") };
        GameObject stone = null;
        Forest(() =>
        {
            Worker("Worker2");
            Worker("Guard");
            Add<AvailableWorkerController>(new GameObject("Workers"), "views", views);
            stone = new GameObject("Stone");
            stone.AddComponent<StonedUnit>();
        });
        Host.Run(0.3f);
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(views, v => v.activeSelf));

        TaskManager.Instance.AddTask(tree, chop);
        Host.Frame();
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(views, v => v.activeSelf));

        var freed = Worker("Worker3");
        Object.Destroy(stone);
        Host.Frame();
        freed.LevelObject.CurrentStateName = "AtBase";
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(views, v => v.activeSelf));
    }

    [Fact]
    public void TheBackpackBonusGivesBackpackResourcesAgain()
    {
        var backpack = Asset<Bonus>("Backpack", "duration", 8f);
        Button button = null;
        var bonusEvents = new List<BonusEventType>();
        Forest(() =>
        {
            button = new GameObject("Pouch").AddComponent<Button>();
            Add<BonusButton>(button.gameObject, "bonus", backpack, "kind", BonusButtonEventType.Pouch);
            Add<BackpackBonusController>(new GameObject("Bonuses"), "backpackBonus", backpack);
        });
        // The listener is attached before the click, so TakeBonus, BonusStart and BonusEnd are all
        // recorded in order.
        EventManager.Instance.AddEventListener<BonusEvent>(e => bonusEvents.Add(e.EventSubtype));

        button.OnPointerClick(new PointerEventData());
        TaskManager.Instance.AddTask(tree, chop);
        // With the Backpack bonus active, one chop is expected to bring 10 gold, twice the tree's
        // product of 5; after the bonus's 8 seconds have run out, the next chop adds only 5 more,
        // for 15.
        Host.Run(6);
        Assert.Equal(10, level.GetResourceCount(Gold));

        Host.Run(3);
        Assert.Equal(new[] { BonusEventType.TakeBonus, BonusEventType.BonusStart, BonusEventType.BonusEnd }, bonusEvents);
        TaskManager.Instance.AddTask(tree, chop);
        Host.Run(6);
        Assert.Equal(15, level.GetResourceCount(Gold));
    }
}
