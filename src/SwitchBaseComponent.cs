/*
 * Puts the object's LevelObject into the "WaitBase" state. If the object has a WorkerComponent, it
 * then uses the scene TaskManager to cancel every work task that is this worker's current task or
 * lists this worker among its workers. Start must run before SwitchBase so that levelObject is
 * set. The SwitchState coroutine sets the same state after a delay.
 */
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using System.Collections;
using UnityEngine;

public class SwitchBaseComponent : MonoBehaviour
{
    private LevelObject levelObject;

    void Start()
    {
        levelObject = GetComponent<LevelObject>();
    }

    public void SwitchBase()
    {
        levelObject.CurrentStateName = "WaitBase";
        WorkerComponent workerComponent = gameObject.GetComponent<WorkerComponent>();
        if (workerComponent != null && levelObject)
        {
            TaskInQueue currentTask = workerComponent.CurrentTask;
            foreach (WorkComponent other in FindObjectsOfType<WorkComponent>())
            {
                if ((currentTask != null && other.CurrentTask == currentTask) || (other.CurrentTask != null && other.CurrentTask.Workers.Contains(workerComponent)))
                {
                    SceneSingleton<TaskManager>.Instance.CancelTask(other.CurrentTask);
                }
            }
        }
    }

    IEnumerator SwitchState()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the half-second delay also passes
        // while the game is paused.
        yield return new WaitForSecondsRealtime(0.5f);
        this.GetComponent<LevelObject>().CurrentStateName = "WaitBase";
    }
}
