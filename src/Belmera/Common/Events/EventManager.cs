using System;
using System.Collections.Generic;
using Belmera.Utils.Singleton;

namespace Belmera.Common.Events
{
    /// <summary>
    /// Listeners per event type, called in the order they were added. A listener added or removed
    /// during a dispatch does not disturb it.
    /// </summary>
    public class EventManager : SceneSingleton<EventManager>
    {
        private readonly Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();

        public void AddEventListener<T>(Action<T> listener)
        {
            if (!listeners.TryGetValue(typeof(T), out var list))
            {
                listeners[typeof(T)] = list = new List<Delegate>();
            }
            list.Add(listener);
        }

        public void RemoveEventListener<T>(Action<T> listener)
        {
            if (listeners.TryGetValue(typeof(T), out var list))
            {
                list.Remove(listener);
            }
        }

        public void DispatchEvent<T>(T gameEvent)
        {
            if (!listeners.TryGetValue(typeof(T), out var list))
            {
                return;
            }
            foreach (var listener in list.ToArray())
            {
                if (list.Contains(listener))
                {
                    ((Action<T>)listener)(gameEvent);
                }
            }
        }
    }

    /// <summary>
    /// An event of some kind (EventSubtype) about something (Target).
    /// </summary>
    public class GameEvent<TSubtype, TTarget>
    {
        public GameEvent(TSubtype eventSubtype, TTarget target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }

        public TSubtype EventSubtype { get; }

        public TTarget Target { get; }
    }
}
