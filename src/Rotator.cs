/*
 * Turns a spawned unit model to face its runner's movement, or to a fixed idle direction when its
 * level object enters one of the listed animator states. RenderedUnit calls SetRunner and
 * SetLevelObject right after spawning. Until then, Update does nothing and state events are
 * ignored. State changes arrive through the EventManager listener registered in Awake.
 */
using System;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Utils.Singleton;
using UnityEngine;

using GameOn.UnityHelpers;

using UnityEngine.Serialization;

public class Rotator : MonoBehaviour
{
    [SerializeField] private Vector2 idleRotation;
    [SerializeField] private bool randomizeAnimation;
    [SerializeField, FormerlySerializedAs("states"), HideInInspector] internal string[] states;
    [SerializeField, FormerlySerializedAs("mask"), HideInInspector] internal int mask = 1;

    private float defRotationY;
    private RunnerComponent runner;

    private Animator animator;
    private LevelObject levelObject;
    
    private bool isLookingAtCam;
    private void Awake()
    {
        EventManager.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        if (obj.EventSubtype == LevelObjectEventType.StateChanged && obj.Target == levelObject)
        {
            // isLookingAtCam becomes true only when this object's new state is one of the listed
            // animator states.
            isLookingAtCam = states.Contains(levelObject.CurrentState.AnimatorStateName);
        }
    }

    void Update()
    {
        if (runner)
        {
            var nextPoint = runner.NextPoint;
            // A next point more than 0.1 from the origin (squared length above 0.01) counts as
            // moving.
            if (nextPoint.HasValue && nextPoint.Value.sqrMagnitude > 0.01f)
            {
                // Runner SpeedX and SpeedY map to world x and z, so the model turns only about the
                // vertical axis.
                transform.rotation = Quaternion.LookRotation(new Vector3(runner.SpeedX, 0, runner.SpeedY), Vector3.up);
            }
            else if(isLookingAtCam)
            {
                LookAtCamera();
                // The flag is cleared so the idle pose is applied once per state change, not every
                // frame.
                isLookingAtCam = false;
            }
        }
    }

    private void LookAtCamera()
    {
        transform.rotation = Quaternion.LookRotation(new Vector3(idleRotation.x, 0, idleRotation.y), Vector3.up);
        if (randomizeAnimation)
        {
            // A random start point in the range 0 to 0.7 keeps idle animations of different units
            // out of step.
            animator.ForceStateNormalizedTime(UnityEngine.Random.Range(0, 0.7f));
        }
    }
    public void SetRunner(RunnerComponent runner)
    {
        this.runner = runner;
    }

    public void SetLevelObject(LevelObject levelObject)
    {
        this.levelObject = levelObject;
        if (randomizeAnimation && states.Contains(levelObject.CurrentState.AnimatorStateName))
        {
            // Fetched here because SetLevelObject runs right after spawning, before Start has set
            // animator.
            animator = GetComponent<Animator>();
            animator.ForceStateNormalizedTime(UnityEngine.Random.Range(0, 0.8f));
            LookAtCamera();
        }
        levelObject.CurrentStateName = levelObject.CurrentStateName;
    }

    private void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
