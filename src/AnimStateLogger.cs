/*
 * Raises the static StateExitHandler event each time an animator state carrying this behaviour
 * exits; entering a state does nothing.
 */
using System;
using UnityEngine;

public class AnimStateLogger : StateMachineBehaviour
{
    public static event Action StateExitHandler;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        StateExitHandler?.Invoke();  
    }
}
