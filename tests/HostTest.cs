using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene at time zero, with its own profile folder.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected HostTest()
    {
        Host.Reset("Level 1");
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// A script that threw fails the test, as its error would show in the console.
    /// </summary>
    public virtual void Dispose()
    {
        var errors = Host.Log.FindAll(line => line.StartsWith("Exception"));
        var profiles = Host.PersistentDataPath;
        Host.Reset();
        if (Directory.Exists(profiles)) Directory.Delete(profiles, true);
        Assert.Empty(errors);
    }

    /// <summary>
    /// Adds a component and sets its serialized fields from name/value pairs.
    /// </summary>
    protected static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    protected static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(asset, (string)fields[i], fields[i + 1]);
        }
        return asset;
    }

    protected static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform);
        return go;
    }
}
