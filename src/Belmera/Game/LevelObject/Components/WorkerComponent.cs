using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Worker
{
    /// <summary>
    /// A unit that does tasks: AtBase, RunToTask, Work for the task's duration, then WaitBase while
    /// it runs back to the active base, where it hands its backpack over.
    /// </summary>
    public class WorkerComponent : MonoBehaviour
    {
        private RunnerComponent runner;
        private float workLeft;
        private bool working;

        public LevelObject LevelObject { get; private set; }

        public TaskInQueue CurrentTask { get; private set; }

        internal bool IsFree => CurrentTask == null && LevelObject.CurrentStateName == "AtBase";

        private void Awake()
        {
            LevelObject = GetComponent<LevelObject>();
            runner = GetComponent<RunnerComponent>();
        }

        private void Start()
        {
            EventManager.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }

        internal void Take(TaskInQueue task)
        {
            CurrentTask = task;
            task.Workers.Add(this);
            LevelObject.CurrentStateName = "RunToTask";
            runner.RunTo(task.Target.transform.position, StartWork);
        }

        internal void Cancel()
        {
            CurrentTask = null;
            LevelObject.CurrentStateName = "WaitBase";
        }

        private void StartWork()
        {
            workLeft = CurrentTask.Task.Duration;
            working = true;
            LevelObject.CurrentStateName = "Work";
        }

        private void Update()
        {
            if (!working)
            {
                return;
            }
            workLeft -= Time.deltaTime;
            if (workLeft > 0)
            {
                return;
            }
            working = false;
            var task = CurrentTask;
            var producer = task.Target.GetComponent<ObjectProducerComponent>();
            if (producer)
            {
                runner.Backpack.Add(producer.Pick());
            }
            CurrentTask = null;
            TaskManager.Instance.Finish(task);
            LevelObject.CurrentStateName = "WaitBase";
        }

        /// <summary>
        /// WaitBase, set here or from outside, stops the work and sends the worker to the base; set
        /// from outside, it also gives the worker's task up.
        /// </summary>
        private void OnLevelObjectEvent(LevelObjectEvent obj)
        {
            if (obj.Target != LevelObject || LevelObject.CurrentStateName != "WaitBase")
            {
                return;
            }
            if (CurrentTask != null)
            {
                TaskManager.Instance.CancelTask(CurrentTask);
            }
            working = false;
            var activeBase = GameObject.FindWithTag("Base");
            if (activeBase)
            {
                runner.RunTo(activeBase.transform.position, ArriveAtBase);
            }
        }

        private void ArriveAtBase()
        {
            runner.GiveBackpack();
            LevelObject.CurrentStateName = "AtBase";
        }

        private void OnDestroy()
        {
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }
    }
}

namespace Belmera.Game.LevelObject.Components.Work
{
    /// <summary>
    /// On a task's target: the task queued on it, which can be cancelled.
    /// </summary>
    public class WorkComponent : MonoBehaviour
    {
        public TaskInQueue CurrentTask { get; internal set; }

        public void CancelCurrentTask()
        {
            TaskManager.Instance.CancelTask(CurrentTask);
        }
    }
}

namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    /// <summary>
    /// A target whose product a worker collects at the end of its task.
    /// </summary>
    public class ObjectProducerComponent : MonoBehaviour
    {
        [SerializeField] private ResourceValue product;

        public static event System.Action<ObjectProducerComponent> ProductionPickHandler;

        internal ResourceValue Pick()
        {
            ProductionPickHandler?.Invoke(this);
            return new ResourceValue { Resource = product.Resource, Count = product.Count };
        }
    }
}
