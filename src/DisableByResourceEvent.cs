/*
 * Listens for resource value events from Start until destruction, and deactivates every listed
 * object when an event names the configured resource. Only the resource is compared, so any count
 * or subtype triggers it. The handlers are virtual so subclasses can change this.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

public class DisableByResourceEvent : MonoBehaviour
{
    [SerializeField] private ResourceValue targetResourceValue;
    [SerializeField] protected List<GameObject> targetObjects;

    protected virtual void Start()
    {
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
    }

    protected virtual void OnResourceValueEvent(ResourceValueEvent obj)
    {
        if (obj.Target.Resource == targetResourceValue.Resource)
        {
            DisableObjects();
        }
    }

    private void DisableObjects()
    {
        foreach (var target in targetObjects)
        {
            target.SetActive(false);
        }
    }

    protected virtual void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
    }
}
