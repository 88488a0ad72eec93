using System;
using UnityEngine;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// Something a level waits for. It fires while active; what it listens to is up to each kind.
    /// </summary>
    public class BaseTrigger : ScriptableObject
    {
        public event Action<BaseTrigger> Fired;

        public virtual void Activate()
        {
        }

        public virtual void Deactivate()
        {
        }

        protected void Fire()
        {
            Fired?.Invoke(this);
        }
    }
}
