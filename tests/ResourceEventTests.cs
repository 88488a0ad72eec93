/*
 * Tests that scene objects react to level resource changes: a health bar fill, a lock that
 * disables its targets, and a platform moved by lever resources, plus a health bar hidden on a
 * level without its resource. After one frame of setup, each change goes through
 * CleopatraLevel.ModifyResourceCount and takes effect without further frames.
 */
using Belmera.Game.Resources;
using Level;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResourceEventTests : LevelTest
{
    [Fact]
    public void ObjectsReactToResourceEvents()
    {
        var health = Asset<Resource>("Health");
        var key = Asset<Resource>("Key");
        var lever = Asset<Resource>("Lever");
        var leverBack = Asset<Resource>("LeverBack");
        CleopatraLevel level = null;
        Image bar = null;
        GameObject gate = null, platform = null;
        Host.Load(() =>
        {
            Managers();
            level = Level(Config(Gold, 10, "1", "onLevelResources", new[] { Count(Gold, 0), Count(health, 40) }));
            bar = Child(new GameObject("HealthBar"), "Fill").AddComponent<Image>();
            Add<HealthBar>(bar.gameObject, "resource", health);
            gate = new GameObject("Gate");
            Add<DisableByResourceEvent>(new GameObject("Lock"), "targetResourceValue", Count(key, 1), "targetObjects", new[] { gate });
            platform = new GameObject("Platform");
            platform.transform.position = new Vector3(1, 2, 0);
            Add<MovableObjects>(platform, "moveResourceValue", Count(lever, 1), "moveBackResourceValue", Count(leverBack, 1));
        });
        Host.Frame();

        // Health starts at 40, so losing 10 leaves 30 of 40, a fill of 0.75.
        level.ModifyResourceCount(health, -10);
        Assert.Equal(0.75f, bar.fillAmount);

        level.ModifyResourceCount(key, 1);
        Assert.False(gate.activeSelf);

        // Two Lever events leave the platform 200 units to the right of its start; one LeverBack
        // event returns it there.
        level.ModifyResourceCount(lever, 1);
        level.ModifyResourceCount(lever, 1);
        Assert.Equal(new Vector3(201, 2, 0), platform.transform.position);
        level.ModifyResourceCount(leverBack, 1);
        Assert.Equal(new Vector3(1, 2, 0), platform.transform.position);
    }

    [Fact]
    public void AHealthBarIsHiddenInALevelWithoutItsResource()
    {
        GameObject parent = null;
        Host.Load(() =>
        {
            Managers();
            Level(Config(Gold, 10));
            parent = new GameObject("HealthBar");
            var fill = Child(parent, "Fill");
            fill.AddComponent<Image>();
            Add<HealthBar>(fill, "resource", Asset<Resource>("Health"));
        });
        Host.Frame();

        // The level config lists no Health resource, so the bar's parent, not only the fill, must
        // be deactivated.
        Assert.False(parent.activeSelf);
    }
}
