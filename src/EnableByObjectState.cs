/*
 * From Start until destruction, watches level object events. When the target object reports a
 * state set and is now in the target state, every listed object is activated, or deactivated when
 * inverse is on. No later state change reverses this.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using UnityEngine;

public class EnableByObjectState : MonoBehaviour
{
    [SerializeField] protected string targetState;
    [SerializeField] protected LevelObject targetObject;
    [Header("Objects will be enabled")] 
    [SerializeField] protected List<GameObject> objects;
    [SerializeField] protected bool inverse;
    
    
    protected virtual void Start()
    {
        EventManager.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }

    protected virtual void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        // Both the source object and the STATE_SET subtype must match, so events from other
        // objects or of other kinds are ignored.
        if (obj.Target == targetObject && obj.EventSubtype == LevelObjectEventType.STATE_SET)
        {
            if (targetObject.CurrentStateName == targetState)
            {
                EnableObjects();
            }
        }
    }

    private void EnableObjects()
    {
        foreach (var target in objects)
        {
            // With inverse true the same trigger deactivates the objects instead.
            target.SetActive(!inverse);
        }
    }

    protected virtual void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
