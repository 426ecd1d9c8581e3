// Stands in for the Prism event aggregator (Prism.Events), which no registry here serves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    /// <summary>Keeps the subscribers of one event; subscribers are held strongly.</summary>
    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Delegate>> _subscriptions = new List<KeyValuePair<SubscriptionToken, Delegate>>();

        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            var token = new SubscriptionToken();
            lock (_subscriptions)
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Delegate>(token, action));
            return token;
        }

        /// <summary>The current subscribers in subscription order (a copy, so they may unsubscribe while called).</summary>
        protected Delegate[] Subscribers()
        {
            lock (_subscriptions)
                return _subscriptions.Select(s => s.Value).ToArray();
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Key == token);
        }
    }
}
