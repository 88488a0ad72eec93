/*
 * Keeps a list of tasks placed on level objects and, each frame, hands every task that has no
 * workers yet to a free worker. AddTask links the task to its initiator's WorkComponent.
 * CancelTask and Finish take the task out of the list and clear that link, but only if the link
 * still points to that task. Only Finish dispatches TaskCompleted. Cancelled tasks announce
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Worker;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// A kind of work, with how long it takes.
    /// </summary>
    public class Task : ScriptableObject
    {
        [SerializeField] private float duration;

        public float Duration => duration;
    }

    /// <summary>
    /// A task queued on a target, with the workers doing it.
    /// </summary>
    public class TaskInQueue
    {
        public TaskInQueue(Task task, LevelObject.LevelObject target)
        {
            Task = task;
            Target = target;
        }

        public Task Task { get; }

        public LevelObject.LevelObject Target { get; }

        public List<WorkerComponent> Workers { get; } = new List<WorkerComponent>();
    }

    public enum TaskManagerEventType
    {
        TaskCompleted,
        TaskFinished = TaskCompleted,
        EndExecute = TaskCompleted,
    }

    public class TaskInQueueEvent : GameEvent<TaskManagerEventType, TaskInQueue>
    {
        public TaskInQueueEvent(TaskManagerEventType eventSubtype, TaskInQueue target) : base(eventSubtype, target)
        {
        }
    }

    /// <summary>
    /// Queues tasks and hands the oldest waiting one to a worker free at base.
    /// </summary>
    public class TaskManager : SceneSingleton<TaskManager>
    {
        private readonly List<TaskInQueue> tasks = new List<TaskInQueue>();

        public void AddTask(LevelObject.LevelObject initiator, Task task)
        {
            var taskInQueue = new TaskInQueue(task, initiator);
            // The task is queued even when the initiator has no WorkComponent. In that case only
            // the workers will know about it.
            tasks.Add(taskInQueue);
            var work = initiator.GetComponent<WorkComponent>();
            if (work)
            {
                // A second AddTask on the same initiator overwrites this link, while the earlier
                // task stays queued.
                work.CurrentTask = taskInQueue;
            }
        }

        /// <summary>
        /// Drops the task; its workers go back to base with nothing collected.
        /// </summary>
        public void CancelTask(TaskInQueue task)
        {
            // A task that was already finished or cancelled is no longer in the list. Cancelling
            // it again therefore does nothing, and its workers are not cancelled twice.
            if (!tasks.Remove(task))
            {
                return;
            }
            Release(task);
            // Looping over a copy means worker.Cancel may change task.Workers without breaking the
            // loop.
            foreach (var worker in task.Workers.ToList())
            {
                worker.Cancel();
            }
        }

        public void CancelAll()
        {
            // CancelTask removes each task from this list, so the loop walks over a copy.
            foreach (var task in tasks.ToList())
            {
                CancelTask(task);
            }
        }

        internal void Finish(TaskInQueue task)
        {
            // The Remove result is not checked, so finishing a task that is not queued still
            // releases it and raises the event.
            tasks.Remove(task);
            Release(task);
            EventManager.Instance.DispatchEvent(new TaskInQueueEvent(TaskManagerEventType.TaskCompleted, task));
        }

        private static void Release(TaskInQueue task)
        {
            var work = task.Target.GetComponent<WorkComponent>();
            // If a newer task has replaced this one on the same WorkComponent, that newer task is
            // left in place.
            if (work && work.CurrentTask == task)
            {
                work.CurrentTask = null;
            }
        }

        private void Update()
        {
            // Waiting tasks are taken in the order they were added. Tasks that already have
            // workers are skipped. Free workers are searched for again for each task.
            foreach (var task in tasks.Where(t => t.Workers.Count == 0).ToList())
            {
                var worker = FindObjectsOfType<WorkerComponent>().FirstOrDefault(w => w.IsFree);
                if (worker == null)
                {
                    // If no worker is free for this task, later tasks would find none either, so
                    // the rest wait for the next frame.
                    return;
                }
                worker.Take(task);
            }
        }
    }
}
