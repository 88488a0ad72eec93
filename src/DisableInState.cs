/*
 * When a triggering event finds the level object in the target state, hides this GameObject and
 * sets the level object back to the initial state, so the state check starts over.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using UnityEngine;
using UnityEngine.UI;

public class DisableInState : TriggeredLevelObject
{
    [SerializeField] private string initialState;
    [SerializeField] private string targetState;
    
    protected override void TriggeredEvent(LevelObjectEvent obj)
    {
        if (levelObject.CurrentStateName == targetState)
        {
            gameObject.SetActive(false);
            levelObject.CurrentStateName = initialState;
        }
    }
}
