/*
 * After a triggering level object event, if the watched level object is in the target state, waits
 * the delay in unscaled time and then fires the UnityEvent.
 */
using System.Collections;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using UnityEngine;
using UnityEngine.Events;

public class ActionOnState : TriggeredLevelObject
{
    [SerializeField] private UnityEvent _event;
    [SerializeField] private float delay;
    [SerializeField] private string targetState;

    protected override void TriggeredEvent(LevelObjectEvent obj)
    {
        base.TriggeredEvent(obj);
        // Only the state of levelObject, inherited from TriggeredLevelObject, is compared, not the
        // target of the event.
        if (levelObject.CurrentStateName == targetState)
        {
            StartCoroutine(DoAction());
        }
    }

    private IEnumerator DoAction()
    {
        yield return new WaitForSecondsRealtime(delay);
        _event.Invoke();
    }
}
