/*
 * Tracks whether one level object is in its running state and reports through static handlers.
 * Start waits 0.2 s of real time, then caches the LevelObject, subscribes and announces the unit
 * via UnitSpawnHandler. Each Behavior event for this object recomputes isRunning by comparing the
 * current state name with runningState, raising UnitChangeStateHandler only when it is running.
 */
using System;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using UnityEngine;

public class RunningUnit : MonoBehaviour
{
    public static Action<RunningUnit> UnitSpawnHandler;
    public static Action UnitChangeStateHandler;

    [SerializeField] private string runningState = "RunToTask";
    
    private LevelObject levelObject;

    private bool isRunning;

    public bool IsRunning => isRunning;

    System.Collections.IEnumerator Start()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        levelObject = GetComponent<LevelObject>();
        EventManager.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        UnitSpawnHandler?.Invoke(this);
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        // Instance IDs filter out events about other objects.
        if (obj.Target.GetInstanceID() != levelObject.GetInstanceID())
        {
            return;
        }

        if (obj.EventSubtype != LevelObjectEventType.Behavior)
        {
            return;
        }

        isRunning = levelObject.CurrentStateName == runningState;

        if (isRunning)
        {
            UnitChangeStateHandler?.Invoke();
        }
    }

    private void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
