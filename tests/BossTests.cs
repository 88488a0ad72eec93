/*
 * Builds a forest boss scene in code and checks, by setting state names and advancing time, how
 * the boss, its spirit and totem, the farm and a worker react. A last test checks jackals casting
 * storms in turn and a hand trigger starting an Anubis attack. Forest loads the scene and runs one
 * frame, so each forest test must call it first.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.TaskManagement;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class BossTests : LevelTest
{
    /// <summary>
    /// One second of work; with the worker's speed of two units a second, it sets the waits below.
    /// </summary>
    private readonly Task chop = Asset<Task>("Chop", "duration", 1f);
    private readonly Bonus debuff = Asset<Bonus>("Debuff");
    private LevelObject boss, farm, mill, water, totem, rock, spirit;
    private GameObject mark;
    private WorkerComponent worker;

    private void Forest()
    {
        Host.Load(() =>
        {
            Managers();
            Level(Config(Gold, 100));
            Base();
            worker = Worker();
            // The farm is four units right of the worker, a two-second run, and it produces 5
            // gold.
            farm = Thing("Farm", "Idle", new Vector3(4, 0, 0), typeof(LevelObjectPublicSetter));
            Add<ObjectProducerComponent>(farm.gameObject, "product", Count(Gold, 5));
            water = Thing("Ball", "Idle");
            // Parented to the farm; an attack on the farm is expected to drop it.
            water.tag = "WaterBall";
            water.transform.SetParent(farm.transform);
            mill = Thing("Mill", "Upgrade", default, typeof(LevelObjectPublicSetter));
            mark = new GameObject("SpiritMark");
            mark.SetActive(false);
            totem = Thing("Totem", "Idle", new Vector3(-4, 0, 0), typeof(WorkComponent));
            Add<Totem>(totem.gameObject, "debuff", debuff, "fixedState", "Fixed", "brokenState", "Broken",
                "buff", Asset<Bonus>("Buff"), "offeredState", "Offered");
            rock = Thing("Rock", "Idle");
            spirit = Thing("Spirit", "Hidden");
            // Deactivated before TreeSpirit is added, so the spirit's fields are set before Unity
            // runs its enable callbacks.
            spirit.gameObject.SetActive(false);
            var point = new GameObject("Point").transform;
            point.position = new Vector3(7, 7, 0);
            // A single teleport point; the test expects the second teleport to end in Defeat.
            Add<TreeSpirit>(spirit.gameObject, "points", new[] { point }, "teleportingState", "Teleport",
                "stateAfterTeleporting", "Shown", "defeatState", "Defeat");
            boss = Thing("ForestGod", "Idle");
            // The mark, totem and rock form one group for the stun and second agro states.
            Add<ForestGod>(boss.gameObject, "stunState1", "Stun1", "agro1state", "Agro1", "agro2state", "Agro2",
                "attack2state", "Attack2", "attack3state", "Attack3", "buildingDestroyState", "Destroyed",
                "spirits1", new[] { spirit.gameObject },
                "spiritsTotems", new[] { new ForestGod.PairObjects { obj1 = mark, obj2 = totem.gameObject, obj3 = rock.gameObject } });
        });
        Host.Frame();
    }

    [Fact]
    public void TheForestBossAttacksSpawnsSpiritsAndBreaksTotems()
    {
        Forest();
        var bonusEvents = new List<BonusEventType>();
        // Registered after Forest, so only events from the steps below are recorded.
        EventManager.Instance.AddEventListener<BonusEvent>(e => bonusEvents.Add(e.EventSubtype));

        boss.CurrentStateName = "Agro1";
        Assert.Equal("Destroyed", farm.CurrentStateName);
        Assert.Equal("Upgrade", mill.CurrentStateName);

        boss.CurrentStateName = "Stun1";
        Assert.True(mark.activeSelf);
        Assert.True(spirit.gameObject.activeSelf);

        TaskManager.Instance.AddTask(totem, chop);
        // After one second the worker has run two of the four units to the totem.
        Host.Run(1);
        Assert.Equal("RunToTask", worker.LevelObject.CurrentStateName);
        boss.CurrentStateName = "Agro2";
        // The attack sends the worker home without its task; half a second later the fallen rock
        // has broken the totem.
        Host.Run(1.2f);
        Assert.Equal("WaitBase", worker.LevelObject.CurrentStateName);
        Assert.Null(worker.CurrentTask);
        Assert.Equal("Fall", rock.CurrentStateName);
        Host.Run(0.5f);
        Assert.Equal("Broken", totem.CurrentStateName);
        Assert.Equal(new[] { BonusEventType.BonusStart }, bonusEvents);

        Host.Frame();
        spirit.CurrentStateName = "Teleport";
        Assert.Equal(new Vector3(7, 7, 0), spirit.transform.position);
        Assert.Equal("Shown", spirit.CurrentStateName);
        spirit.CurrentStateName = "Teleport";
        Assert.Equal("Defeat", spirit.CurrentStateName);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void ABuildingWhoseProductIsPickedMayBeAttacked(int seed, bool attack)
    {
        Forest();
        boss.CurrentStateName = "Idle2";
        // The seed fixes whether the boss attacks: seed 0 gives no attack, seed 1 gives one.
        Random.InitState(seed);
        TaskManager.Instance.AddTask(farm, chop);
        // 3.2 s covers the two-second run to the farm and the one-second chop.
        Host.Run(3.2f);
        Assert.Equal(attack ? "Attack2" : "AgroBeforeAttack", boss.CurrentStateName);

        Host.Run(2.1f);
        Assert.Equal(attack ? "Attack2" : "Idle2", boss.CurrentStateName);
        Assert.Equal(attack ? "Fall" : "Idle", water.CurrentStateName);
        Assert.Equal(attack ? "Destroyed" : "Idle", farm.CurrentStateName);
    }

    [Fact]
    public void JackalsCastStormsInTurnAndAnubisAttacksFromIdle()
    {
        LevelObject jackal = null, storm = null, anubis = null;
        EpicLevel45 epic = null;
        GameObject hand = null;
        Host.Load(() =>
        {
            Managers();
            var asleep = Thing("Jackal1", "Idle");
            jackal = Thing("Jackal2", "Idle");
            storm = Thing("Storm", "Calm");
            // Only the second jackal stays active, so it is the one expected to cast; the cast
            // takes 1 s, the storm 2 s and the pause 3 s.
            epic = Add<EpicLevel45>(new GameObject("Epic"), "jackals", new[] { asleep, jackal }, "prepareAnubisState", "Cast",
                "idleAnubisState", "Idle", "desertStorm", storm, "stormStartState", "Storm", "stormStopState", "Calm",
                "stormTime", 2f, "castTime", 1f, "timeBetweenStorms", 3f);
            asleep.gameObject.SetActive(false);
            anubis = Thing("Anubis", "Idle");
            hand = new GameObject("Hand");
            hand.transform.position = new Vector3(5, 0, 0);
            // The hand is a trigger circle at x = 5, and both attack scripts share it.
            Add<CircleCollider2D>(hand, "isTrigger", true);
            Add<AnubisHandAttack>(hand, "anubis", anubis.gameObject);
            Add<AnubisHeadAttack>(hand, "anubis", anubis.gameObject);
        });
        Host.Frame();

        epic.StartEpic();
        Assert.Equal("Cast", jackal.CurrentStateName);
        // At 1.1 s the cast is over and the storm rises; 2 s later it calms, and after the 3 s
        // pause the jackal casts again.
        Host.Run(1.1f);
        Assert.Equal("Storm", storm.CurrentStateName);
        Assert.Equal("Idle", jackal.CurrentStateName);
        Host.Run(2);
        Assert.Equal("Calm", storm.CurrentStateName);
        Host.Run(3);
        Assert.Equal("Cast", jackal.CurrentStateName);

        var unit = new GameObject("Unit");
        unit.AddComponent<CircleCollider2D>();
        // Unity's default collider radius is half a unit, so this unit, half a unit from the hand,
        // overlaps its trigger.
        unit.transform.position = new Vector3(4.5f, 0, 0);
        Host.Frame();
        Assert.Equal("HandAttack", anubis.CurrentStateName);
    }
}
