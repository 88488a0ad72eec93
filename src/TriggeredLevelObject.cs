/*
 * Base for components that react to their own LevelObject's state changes. Start caches the
 * LevelObject and subscribes to LevelObjectEvent. The handler drops events for other objects or
 * other subtypes and passes the rest to TriggeredEvent, which subclasses override and which does
 * nothing here. Overrides of Start and OnDestroy must call the base versions to keep subscribing
 * and unsubscribing.
 */
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using UnityEngine;

public class TriggeredLevelObject : MonoBehaviour
{
    protected LevelObject levelObject;
    protected virtual void Start()
    {
        levelObject = GetComponent<LevelObject>();
        SceneSingleton<Belmera.Common.Events.EventManager>.Instance
            .AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }


    protected virtual void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        if (obj.Target != levelObject) return;
        if (obj.EventSubtype != LevelObjectEventType.StateChanged) return;
        TriggeredEvent(obj);
    }

    protected virtual void TriggeredEvent(LevelObjectEvent obj)
    {

    }

    protected virtual void OnDestroy()
    {
        SceneSingleton<Belmera.Common.Events.EventManager>.Instance
            ?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
