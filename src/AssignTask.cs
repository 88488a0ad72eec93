/*
 * When the level object that an event names is in the target state, adds the configured task to
 * the TaskManager with taskInitiator as its initiator.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

public class AssignTask : TriggeredLevelObject
{
    [SerializeField] private string targetState;
    [SerializeField] private Task task;
    [SerializeField] private LevelObject taskInitiator;

    protected override void TriggeredEvent(LevelObjectEvent obj)
    {
        // Checks obj.Target, the object the event came from, not the inherited levelObject.
        if (obj.Target.CurrentStateName == targetState)
        {
            TaskManager.Instance.AddTask(taskInitiator, task);
        }
    }
}
