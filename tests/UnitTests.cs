/*
 * Exercises units inside a loaded level: a worker walking past a door, through a pond and in and
 * out of a portal, a counter for three units running at once, and a 3D model drawn through a
 * pooled render camera. Each test builds its scene in Host.Load, queues tasks through TaskManager
 * or sets states directly, and advances time with Host.Run before checking events, animator values
 * and states.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Level;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class UnitTests : LevelTest
{
    private readonly Task walk = Asset<Task>("Walk", "duration", 1f);

    [Fact]
    public void UnitsGoThroughDoorsWaterAndPortals()
    {
        CleopatraLevel level = null;
        LevelObject target = null;
        PortalableUnit unit = null;
        Animator animator = null;
        Host.Load(() =>
        {
            Managers();
            level = Level(Config(Gold, 10));
            Base();
            var worker = Worker("Runner");
            animator = worker.gameObject.AddComponent<Animator>();
            worker.gameObject.AddComponent<CircleCollider2D>();
            Add<SwimComponent>(worker.gameObject, "waterTag", "Water", "animator", animator);
            unit = worker.gameObject.AddComponent<PortalableUnit>();
            // The door's event forwards to level.ScoreUnit, which the test expects to show up as
            // exactly one UnitScored level event after the first second of walking.
            var scored = new UnityEvent();
            scored.AddListener(level.ScoreUnit);
            var door = new GameObject("Door");
            door.transform.position = new Vector3(2, 0, 0);
            door.AddComponent<CircleCollider2D>();
            Add<Door>(door, "unityEvent", scored);
            var water = new GameObject("Pond") { tag = "Water" };
            water.transform.position = new Vector3(6, 0, 0);
            // The pond is a trigger of radius 1 at x=6, covering x=5 to 7 on the way to the well
            // at x=8; the runner is expected in the water at 2.5 seconds and out of it by 4.1
            // seconds.
            Add<CircleCollider2D>(water, "isTrigger", true, "radius", 1f);
            target = Thing("Well", "Idle", new Vector3(8, 0, 0));
        });
        Host.Frame();
        var levelEvents = new List<LevelEventType>();
        // Listening starts only after the first frame, so events raised while loading are not
        // recorded.
        EventManager.Instance.AddEventListener<LevelEvent>(e => levelEvents.Add(e.EventSubtype));

        TaskManager.Instance.AddTask(target, walk);
        Host.Run(1);
        Assert.Equal(new[] { LevelEventType.UnitScored }, levelEvents);
        Host.Run(1.5f);
        Assert.True(animator.GetBool("Water"));
        Host.Run(1.6f);
        Assert.False(animator.GetBool("Water"));

        // Enter and Exit are called directly; inside, the unit is expected at speed 10 in the
        // Invisible state, and after leaving at speed 2 in Run.
        unit.Enter();
        Assert.Equal(10f, unit.AgentSpeed);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Invisible"));
        unit.Exit();
        Assert.Equal(2f, unit.AgentSpeed);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Run"));
    }

    [Fact]
    public void ThreeUnitsRunningAtOnceAreCounted()
    {
        var units = new List<LevelObject>();
        Host.Load(() =>
        {
            Managers();
            new GameObject("Counter").AddComponent<RunningUnitsCounter>();
            for (int i = 0; i < 3; i++)
            {
                units.Add(Thing("Unit" + i, "AtBase"));
                units[i].gameObject.AddComponent<RunningUnit>();
            }
        });
        // The handler is attached after 0.3 seconds, so nothing raised during startup is counted;
        // two running units raise nothing and the third raises it once.
        Host.Run(0.3f);
        int counted = 0;
        System.Action count = () => counted++;
        RunningUnitsCounter.AchievementCompleteHandler += count;
        try
        {
            units[0].CurrentStateName = "RunToTask";
            units[1].CurrentStateName = "RunToTask";
            Assert.Equal(0, counted);
            units[2].CurrentStateName = "RunToTask";
            Assert.Equal(1, counted);
        }
        finally
        {
            // The handler is static, so it is removed in finally even when an assertion fails.
            RunningUnitsCounter.AchievementCompleteHandler -= count;
        }
    }

    [Fact]
    public void A3DUnitIsDrawnThroughAPooledCamera()
    {
        var model = new GameObject("Model");
        model.SetActive(false);
        var rig = Child(model, "Rig");
        rig.AddComponent<Animator>();
        rig.AddComponent<Rotator>();
        Host.Prefab(model);
        var texture = new RenderTexture();
        GameObject cameraRig = null;
        LevelObject unit = null;
        SpriteRenderer sprite = null;
        Host.Load(() =>
        {
            Managers();
            Level(Config(Gold, 10));
            Base();
            cameraRig = new GameObject("RendererCamera");
            // The rig starts inactive and is expected to be activated and marked not free once the
            // unit takes it from the pool, which holds only this one camera.
            cameraRig.SetActive(false);
            var camera = cameraRig.AddComponent<RendererCamera>();
            Add<Camera>(Child(cameraRig, "Camera"), "targetTexture", texture);
            Add<RendererCameraPool>(new GameObject("Pool"), "cameras", new[] { camera });
            unit = Worker("Unit").GetComponent<LevelObject>();
            sprite = unit.gameObject.AddComponent<SpriteRenderer>();
            // Alpha starts at 0, so the later check for 1 shows that the rendering setup changed
            // it.
            sprite.color = new Color(0, 0, 0, 0);
            Add<RenderedUnit>(unit.gameObject, "sprite", sprite, "prefab", model, "levelObject", unit);
            var extra = Thing("Extra", "Idle"); // no camera is left for it
            Add<RenderedUnit>(extra.gameObject, "sprite", extra.gameObject.AddComponent<SpriteRenderer>(), "prefab", model, "levelObject", extra);
            new GameObject("Loader").AddComponent<SceneLoader>();
        });
        Host.Run(0.1f);

        Assert.True(cameraRig.activeSelf);
        Assert.False(cameraRig.GetComponent<RendererCamera>().IsFree);
        Assert.Same(texture, sprite.material.GetTexture("RenTexture2D"));
        Assert.Equal(1f, sprite.color.a);
        var spawned = cameraRig.GetComponentInChildren<Animator>();
        // SetState on the LevelObject is expected to reach the spawned model's Animator; AtBase is
        // restored before the walk task is queued.
        unit.SetState("Idle");
        Assert.True(spawned.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        unit.SetState("AtBase");

        TaskManager.Instance.AddTask(Thing("Well", "Idle", new Vector3(4, 0, 0)), walk);
        Host.Run(0.5f);
        // Walking toward the well at x=4, the spawned model is expected to face 90 degrees about
        // y, with its Speed parameter at 2.
        Assert.Equal(90f, spawned.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(2f, spawned.GetFloat("Speed"));
    }
}
