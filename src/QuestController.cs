/*
 * Advances a quest table by one for each finished task that is in acceptableTasks. The listener is
 * added in Start and removed in OnDestroy; the removal uses a null check for teardown, when
 * EventManager may already be gone.
 */
using System;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

public class QuestController : MonoBehaviour
{
    [SerializeField] private QuestTable quest;

    [SerializeField] private List<Task> acceptableTasks;
    

    // Start is called before the first frame update
    void Start()
    {
        EventManager.Instance.AddEventListener<TaskInQueueEvent>(OnTaskEvent);
        
    }

    private void OnTaskEvent(TaskInQueueEvent taskEvent)
    {
        if (taskEvent.EventSubtype == TaskManagerEventType.TaskFinished)
        {
            // Membership only is checked, so listing a task twice still adds 1 per finish.
            if (acceptableTasks.Contains(taskEvent.Target.Task))
            {
                quest.AddCount(1);
                Debug.Log($"{gameObject.name} add quest count");
            }
        }
    }

    private void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskEvent);
    }
}
