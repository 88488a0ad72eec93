/*
 * A bonus asset with a duration that only announces its start and end through the EventManager.
 * The bonus's effect comes from whoever listens.
 */
using Belmera.Common.Events;
using UnityEngine;

namespace Belmera.Game.Bonuses
{
    /// <summary>
    /// A bonus asset. Its effect lives in the listeners of its events.
    /// </summary>
    public class Bonus : ScriptableObject
    {
        [SerializeField] private float duration;

        public float Duration => duration;

        public void Activate()
        {
            // Needs the scene's EventManager. Each call dispatches a new BonusEvent with this
            // asset as its target.
            EventManager.Instance.DispatchEvent(new BonusEvent(BonusEventType.BonusStart, this));
        }

        public void Deactivate()
        {
            EventManager.Instance.DispatchEvent(new BonusEvent(BonusEventType.BonusEnd, this));
        }
    }

    public enum BonusEventType
    {
        TakeBonus,
        BonusStart,
        BonusEnd,
    }

    public class BonusEvent : GameEvent<BonusEventType, Bonus>
    {
        public BonusEvent(BonusEventType eventSubtype, Bonus target) : base(eventSubtype, target)
        {
        }
    }
}
