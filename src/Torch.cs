/*
 * Raises EnabledHandler with this torch's ID each time its own LevelObject is set to one of the
 * enabledStates. It listens for LevelObjectEvent from Start until it is destroyed.
 */
using System;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

public class Torch : MonoBehaviour
{
    public static event Action<int> EnabledHandler;
    [SerializeField] private List<string> enabledStates;
    [SerializeField] private int ID;
    private LevelObject levelObject;

    private void Start()
    {
        levelObject = GetComponent<LevelObject>();
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        // Every StateSet into an enabled state fires again, so setting an enabled state twice
        // raises the event twice.
        if (obj.EventSubtype == LevelObjectEventType.StateSet && obj.Target == levelObject &&
            enabledStates.Contains(levelObject.CurrentStateName))
        {
            EnabledHandler?.Invoke(ID);
        }
    }
    
    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
