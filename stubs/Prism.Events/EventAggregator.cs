// Stand-in for Prism.Events.EventAggregator of the Prism library.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    /// <summary>
    /// Keeps one instance of each event type asked for.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly object _sync = new object();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_sync)
            {
                EventBase existing;
                if (!_events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}
