/*
 * A level object that hops along a list of points. Each time its LevelObject enters
 * teleportingState, it moves to the next point in list order and switches to
 * stateAfterTeleporting. After the last point has been used, the next teleport invokes the
 * UnityEvent and switches to defeatState instead. Event filtering comes from the
 * TriggeredLevelObject base.
 */
using Belmera.Game.LevelObject;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TreeSpirit : TriggeredLevelObject
{
    [SerializeField]
    private UnityEvent _event;
    [SerializeField]
    private List<Transform> points = null;
    [SerializeField]
    private string teleportingState;
    [SerializeField]
    private string stateAfterTeleporting;
    [SerializeField]
    private string defeatState;

    private Queue<Transform> spiritPoints;

    protected override void Start()
    {
        spiritPoints = new Queue<Transform>();
        foreach (var point in points)
        {
            spiritPoints.Enqueue(point);
        }
        // The queue is filled before base.Start subscribes to events, so Teleporting never sees it
        // null.
        base.Start();
    }

    protected override void TriggeredEvent(LevelObjectEvent obj)
    {
        if (obj.Target.CurrentStateName == teleportingState)
        {
            Teleporting();
        }
    }

    private void Teleporting()
    {
        if (spiritPoints.Count > 0)
        {
            transform.position = spiritPoints.Dequeue().position;
            levelObject.CurrentStateName = stateAfterTeleporting;
        }
        else
        {
            _event?.Invoke();
            levelObject.CurrentStateName = defeatState;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
