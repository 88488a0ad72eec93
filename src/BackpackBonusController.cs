/*
 * While the backpack bonus is running, adds each resource a runner's backpack hands over to the
 * level's resource counts. Bonus events for that bonus set the active flag on start and clear it
 * on end; runner backpack events are ignored unless the flag is set and the subtype is
 * ResourceGiven.
 */
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Utils.Singleton;
using UnityEngine;

public class BackpackBonusController : MonoBehaviour
{
    [SerializeField] private Bonus backpackBonus;

    private bool isActive;
    
    private void Start()
    {
        EventManager.Instance.AddEventListener<RunnerBackpackEvent>(OnRunnerBackpackEvent);
        EventManager.Instance.AddEventListener<BonusEvent>(OnBonusEvent);
    }

    private void OnBonusEvent(BonusEvent obj)
    {
        if (obj.Target != backpackBonus)
        {
            return;
        }

        if (obj.EventSubtype == BonusEventType.BonusStart)
        {
            isActive = true;
        }

        if (obj.EventSubtype == BonusEventType.BonusEnd)
        {
            isActive = false;
        }
    }

    private void OnRunnerBackpackEvent(RunnerBackpackEvent obj)
    {
        if (obj.EventSubtype != RunnerBackpackEventType.ResourceGiven || !isActive)
        {
            return;
        }

        // Each resource value in the event is applied separately through
        // Level.Instance.ModifyResourceCount.
        foreach (var resourceValue in obj.Resources)
        {
            Belmera.Game.Level.Level.Instance.ModifyResourceCount(resourceValue);
        }
    }

    private void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<RunnerBackpackEvent>(OnRunnerBackpackEvent);
        EventManager.Instance?.RemoveEventListener<BonusEvent>(OnBonusEvent);
    }
}
