/*
 * Shows one view object for each worker currently in the "AtBase" state. After a short real-time
 * delay, Start collects the WorkerComponent objects whose names contain "Worker" and their
 * LevelObjects. It then subscribes to level-object events, task events and
 * StonedUnit.UnstonedHandler, and draws the views. A task event or a state change of a tracked
 * worker recounts the workers at base and switches the views. An unstone event only rebuilds the
 * list, so the views update on the next event. OnDestroy removes the same three subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class AvailableWorkerController : MonoBehaviour
{
    [SerializeField] private Resource workerResource;
    [SerializeField] private List<GameObject> views;
    private List<WorkerComponent> workers;
    private List<LevelObject> workersObjects;

    private IEnumerator Start()
    {
        // The list is built only after this wait, which uses real time and so also passes while
        // the time scale is zero.
        yield return new WaitForSecondsRealtime(.2f);
        UpdateWorkerList();
        
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        SceneSingleton<EventManager>.Instance.AddEventListener<TaskInQueueEvent >(OnTaskEvent);
        StonedUnit.UnstonedHandler += UpdateWorkerList;
        UpdateView();
    }

    /// <summary>
    /// Rebuilds both lists from scratch, so workersObjects stays index-aligned with workers and
    /// holds only the objects found at this call.
    /// </summary>
    private void UpdateWorkerList()
    {
        workers = FindObjectsOfType<WorkerComponent>().ToList();
        workers.RemoveAll(w => !w.name.Contains("Worker"));
        workersObjects = new List<LevelObject>();
        foreach (var worker in workers)
        {
            workersObjects.Add(worker.LevelObject);
        }
    }

    private void OnTaskEvent(TaskInQueueEvent obj)
    {
        UpdateView();
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        if (obj.EventSubtype == LevelObjectEventType.StateSet && workersObjects.Contains(obj.Target))
        {
            UpdateView();
        }
    }

    private void UpdateView()
    {
        var selectableCount = 0;
        foreach (var levelObject in workersObjects)
        {
            if (levelObject.CurrentStateName == "AtBase")
            {
                selectableCount++;
            }
        }
        for (int i = 0; i < views.Count; i++)
        {
            // Views fill in order: with 2 workers at base and 4 views, views 0 and 1 are active
            // and views 2 and 3 are hidden.
            views[i].SetActive((i + 1) <= selectableCount);
        }
    }
    
    void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskEvent);
        StonedUnit.UnstonedHandler -= UpdateWorkerList;
    }
}
