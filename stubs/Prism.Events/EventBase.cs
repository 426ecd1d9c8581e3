// Stands in for the Prism event aggregator (Prism.Events), which no registry here serves.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    /// <summary>Keeps the subscribers of one event; subscribers are held strongly.</summary>
    public abstract class EventBase
    {
        private readonly List<Delegate> _subscriptions = new List<Delegate>();

        protected void InternalSubscribe(Delegate action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            lock (_subscriptions)
                _subscriptions.Add(action);
        }

        /// <summary>A copy of the subscribers in subscription order.</summary>
        protected Delegate[] Subscribers()
        {
            lock (_subscriptions)
                return _subscriptions.ToArray();
        }
    }
}
