/*
 * Tests components that react to a LevelObject's state name: enabling objects, delayed actions,
 * torches, fading out, resetting a disabled object, and a pyramid that checks held resources.
 * Torch reports through a static EnabledHandler, so the constructor adds this instance's list to
 * it and Dispose removes it before base cleanup. Each test sets CurrentStateName or calls SetState
 * and checks the results, using Host.Run to pass delays.
 */
using System.Collections.Generic;
using Belmera.Game.LevelObject;
using Belmera.Game.Resources;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class StateTests : LevelTest
{
    /// <summary>
    /// Torch IDs raised through Torch.EnabledHandler during one test.
    /// </summary>
    private readonly List<int> torches = new List<int>();

    public StateTests() => Torch.EnabledHandler += torches.Add;

    public override void Dispose()
    {
        // The handler is static, so without this removal later tests would keep adding to this
        // instance's list.
        Torch.EnabledHandler -= torches.Add;
        base.Dispose();
    }

    /// <summary>
    /// Builds a UnityEvent that appends entry to log when invoked, so tests can see when and in
    /// what order events fire.
    /// </summary>
    private static UnityEvent Logging(List<string> log, string entry)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(() => log.Add(entry));
        return unityEvent;
    }

    [Fact]
    public void ObjectsReactToALevelObjectsState()
    {
        var events = new List<string>();
        LevelObject door = null, pot = null, statue = null;
        GameObject lamp = null;
        SpriteRenderer potSprite = null;
        Host.Load(() =>
        {
            Managers();
            Level(Config(Gold, 10));
            lamp = new GameObject("Lamp");
            lamp.SetActive(false);
            door = Thing("Door", "Closed");
            Add<EnableByObjectState>(door.gameObject, "targetState", "Open", "targetObject", door, "objects", new[] { lamp });
            Add<ActionOnState>(door.gameObject, "targetState", "Open", "delay", 0.5f, "_event", Logging(events, "door"));
            Add<Torch>(door.gameObject, "enabledStates", new[] { "Open" }, "ID", 3);
            pot = Thing("Pot", "Full");
            potSprite = pot.gameObject.AddComponent<SpriteRenderer>();
            Add<DisappearObject>(pot.gameObject, "sprite", potSprite, "speed", 2f, "delay", 0.5f, "unityEvent", Logging(events, "pot"));
            statue = Thing("Statue", "Idle");
            Add<DisableInState>(statue.gameObject, "initialState", "Idle", "targetState", "Broken");
        });
        Host.Frame();

        // All three states change in the same frame; only the instant reactions are checked before
        // time passes.
        door.CurrentStateName = "Open";
        pot.CurrentStateName = "Defeat";
        statue.CurrentStateName = "Broken";
        Assert.True(lamp.activeSelf);
        Assert.Equal(new[] { 3 }, torches);
        Assert.False(statue.gameObject.activeSelf);
        // DisableInState deactivates the statue and puts it back in its Idle initial state.
        Assert.Equal("Idle", statue.CurrentStateName);
        Assert.Empty(events);

        // The door action fires after its 0.5 second delay; the pot fades at speed 2 after 0.5
        // seconds, so by 1.2 seconds its alpha is 0 and its event has run after the door's.
        Host.Run(0.6f);
        Assert.Equal(new[] { "door" }, events);
        Host.Run(0.6f);
        Assert.Equal(0f, potSprite.color.a, 1);
        Assert.Equal(new[] { "door", "pot" }, events);
    }

    [Fact]
    public void AStateSetToItsOwnNameStillRaisesTheEvent()
    {
        LevelObject door = null;
        var animator = new GameObject("Model").AddComponent<Animator>();
        Host.Load(() =>
        {
            Managers();
            door = Thing("Door", "Closed");
            Add<Torch>(door.gameObject, "enabledStates", new[] { "Open" }, "ID", 3);
            // Host.Set returns the object it sets, so the nested calls build one Open state mapped
            // to the DoorOpen animator state.
            Host.Set(door, "states", new[] { Host.Set(Host.Set(new LevelObjectState(), "name", "Open"), "animatorStateName", "DoorOpen") });
        });
        Host.Frame();
        door.SetAnimator(animator);

        // SetState and then the same name through CurrentStateName each raise the torch, which
        // gives ID 3 twice.
        door.SetState("Open");
        door.CurrentStateName = "Open";

        Assert.Equal(new[] { 3, 3 }, torches);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("DoorOpen"));
    }

    [Theory]
    [InlineData(false, "Open", "RightDialog")]
    [InlineData(true, "Closed", "WrongDialog")]
    public void APyramidOpensOnlyWithTheRightResource(bool holdsWrong, string state, string dialog)
    {
        var ankh = Asset<Resource>("Ankh");
        var skull = Asset<Resource>("Skull");
        LevelObject pyramid = null;
        Host.Load(() =>
        {
            Managers();
            Level(Config(Gold, 10));
            pyramid = Thing("Pyramid", "Closed");
            Add<Pyramid>(pyramid.gameObject, "checkState", "Check", "openState", "Open", "closeState", "Closed",
                "rightResource", ankh, "wrongResource", skull,
                "rightDialogResource", Asset<Resource>("RightDialog"), "wrongDialogResource", Asset<Resource>("WrongDialog"));
        });
        // Ankh is held in both cases; Skull only in the second, which must send the pyramid back
        // to Closed with the wrong dialog.
        Profile.SavePersistentResourceCount("Ankh", 1);
        Profile.SavePersistentResourceCount("Skull", holdsWrong ? 1 : 0);
        Host.Frame();

        // Entering Check makes the pyramid decide within this same call.
        pyramid.CurrentStateName = "Check";

        Assert.Equal(state, pyramid.CurrentStateName);
        Assert.Equal(1f, Profile.GetPersistentResourceCount(dialog));
    }
}
