/*
 * Makes its own collider a trigger on Start and fires the UnityEvent whenever an object with a
 * RunnerComponent enters it.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.Events;

public class Door : MonoBehaviour
{
   [Header("Срабатывает на RunnerComponent")]
   [SerializeField] UnityEvent unityEvent;
   
   void Start()
   {
      gameObject.GetComponent<Collider2D>().isTrigger = true;
   }

   private void OnTriggerEnter2D(Collider2D collision)
   {
      var component = collision.gameObject.GetComponent<RunnerComponent>();
      // Unity's bool conversion is false for a missing component, so colliders without a runner
      // are ignored.
      if(component)
      {
         unityEvent?.Invoke();
      }
   }
}
