// Stands in for the Prism event aggregator (Prism.Events), which no registry here serves.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    /// <summary>Creates each event type on first request and answers the same instance afterwards.</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEvent), out EventBase e))
                    _events.Add(typeof(TEvent), e = new TEvent());
                return (TEvent)e;
            }
        }
    }
}
