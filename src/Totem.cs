/*
 * Links a LevelObject's state to two bonuses. Entering brokenState activates the debuff,
 * fixedState deactivates both the debuff and the buff, and offeredState activates the buff. The
 * component listens to LevelObjectEvent on the scene EventManager from Awake until OnDestroy and
 * reacts only to StateChanged events.
 */
using Belmera.Game.Bonuses;
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using UnityEngine;

public class Totem : MonoBehaviour
{
    [SerializeField]
    private Bonus debuff = null;

    [SerializeField]
    private string fixedState;

    [SerializeField]
    private string brokenState;

    [SerializeField]
    private Bonus buff = null;

    [SerializeField]
    private string offeredState;

    private LevelObject levelObject;

    private void Awake()
    {
        levelObject = GetComponent<LevelObject>();
        SceneSingleton<Belmera.Common.Events.EventManager>.Instance
            .AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }

    private void OnLevelObjectEvent(LevelObjectEvent obj)
    {
        // Every totem receives events for every level object, so each one keeps only the events
        // for its own LevelObject.
        if (obj.Target != levelObject)
        {
            return;
        }

        if (obj.EventSubtype == LevelObjectEventType.StateChanged)
        {
            // The three checks are separate ifs, so if two state names are equal, both matching
            // branches run in this order.
            if (levelObject.CurrentStateName == brokenState)
            {
                debuff.Activate();
                Debug.Log("debuff Activated");
            }
            if (levelObject.CurrentStateName == fixedState)
            {
                debuff.Deactivate();
                buff.Deactivate();
                Debug.Log("debuff and buff Deactivated");
            }
            if (levelObject.CurrentStateName == offeredState)
            {
                buff.Activate();
                Debug.Log("buff Activated");
            }
        }
    }

    private void OnDestroy()
    {
        // The null-conditional skips removal when there is no EventManager instance.
        SceneSingleton<Belmera.Common.Events.EventManager>.Instance
            ?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
