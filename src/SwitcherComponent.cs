/*
 * Switches targetObject into the configured state when the task turnOff finishes on this game
 * object. While the component is enabled, it listens for TaskInQueueEvent. An EndExecute event for
 * that task whose target is this object sets the state name.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

public class SwitcherComponent : MonoBehaviour
{
    
    [Header("Отслеживаемая задача")]   
    [SerializeField] private Task turnOff;
    
    /// <summary>
    /// Поменять
    /// </summary>
    [Header("Состояние, в которое нужно переключить объект")]   
    [SerializeField] private string state = "Idle 2";
    
    /// <summary>
    /// Переключаемый объект
    /// </summary>
    [Header("Целевой объект")]   
    [SerializeField] private LevelObject targetObject;
    private void OnEnable()
    {
        //обработка событий
        SceneSingleton<EventManager>.Instance.AddEventListener<TaskInQueueEvent>(OnTaskEvent); 
    }

    private void OnDisable()
    {
        // ?. skips the removal when no event manager instance is left.
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskEvent);
    }
    
   private void OnTaskEvent(TaskInQueueEvent taskInQueueEvent)
   {
        //Выключить
        if (taskInQueueEvent.EventSubtype == TaskManagerEventType.EndExecute && taskInQueueEvent.Target.Task == turnOff)
        {
            TurnOff(taskInQueueEvent.Target);
        }
     
    }

   private void TurnOff(TaskInQueue obj)
   {
       // The check compares the task's target with this component's own game object, not with
       // targetObject, so the same task finishing on other objects is ignored.
       if(obj.Target.gameObject == gameObject) targetObject.CurrentStateName = state;
   }
}
