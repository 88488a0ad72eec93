/*
 * Advances a quest table by one each time a listed bonus is taken. It listens to BonusEvent from
 * Start to OnDestroy.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Utils.Singleton;
using UnityEngine;

public class QuestControllerBonuses : MonoBehaviour
{
    [SerializeField] private QuestTable quest;

    [SerializeField] private List<Bonus> acacceptableBonuses;
    
    // Start is called before the first frame update
    void Start()
    {
        EventManager.Instance.AddEventListener<BonusEvent>(OnBonusEvent);
    }

    private void OnBonusEvent(BonusEvent obj)
    {
        if (obj.EventSubtype == BonusEventType.TakeBonus)
        {
            // Every TakeBonus event for a listed bonus counts, including repeats of the same
            // bonus.
            if (acacceptableBonuses.Contains(obj.Target))
            {
                quest.AddCount(1);
            }
        }
    }

    private void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<BonusEvent>(OnBonusEvent);
    }
}
