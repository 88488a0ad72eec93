/*
 * On a click, dispatches the button's kind and a TakeBonus event, activates the bonus, and
 * deactivates it Bonus.Duration seconds later in a coroutine.
 */
using System.Collections;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using UnityEngine;
using UnityEngine.UI;

namespace Level.Bonuses
{
    /// <summary>
    /// The level's button of one bonus: a click takes the bonus and ends it after its duration.
    /// </summary>
    public class BonusButton : MonoBehaviour
    {
        [SerializeField] private Bonus bonus;
        [SerializeField] private BonusButtonEventType kind;

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(Use);
        }

        private void Use()
        {
            EventManager.Instance.DispatchEvent(new BonusButtonEvent(kind, this));
            EventManager.Instance.DispatchEvent(new BonusEvent(BonusEventType.TakeBonus, bonus));
            bonus.Activate();
            // Each click starts its own wait, so two clicks deactivate the bonus twice.
            // Deactivating or destroying the button's GameObject stops the wait before Deactivate
            // runs.
            StartCoroutine(Deactivating());
        }

        private IEnumerator Deactivating()
        {
            // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the bonus does not
            // end.
            yield return new WaitForSeconds(bonus.Duration);
            bonus.Deactivate();
        }
    }

    public enum BonusButtonEventType
    {
        Pouch,
    }

    public class BonusButtonEvent : GameEvent<BonusButtonEventType, BonusButton>
    {
        public BonusButtonEvent(BonusButtonEventType eventSubtype, BonusButton target) : base(eventSubtype, target)
        {
        }
    }
}
