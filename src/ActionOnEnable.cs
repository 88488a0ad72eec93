/*
 * Each time the object is enabled, waits the configured delay and then fires the configured
 * UnityEvent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ActionOnEnable : MonoBehaviour
{
   [SerializeField] private UnityEvent _event;
   [SerializeField] private float delay;

   private void OnEnable()
   {
      StartCoroutine(DoAction());
   }

   private IEnumerator DoAction()
   {
      // A realtime wait ignores Time.timeScale, so it still runs out while the game is paused.
      yield return new WaitForSecondsRealtime(delay);
      _event.Invoke();
   }
}
