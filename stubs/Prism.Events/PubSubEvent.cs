// Stands in for the Prism event aggregator (Prism.Events), which no registry here serves.
using System;

namespace Prism.Events
{
    /// <summary>An event without payload.</summary>
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => InternalSubscribe(action);

        /// <summary>Calls every subscriber on the publishing thread.</summary>
        public void Publish()
        {
            foreach (Action action in Subscribers())
                action();
        }
    }

    /// <summary>An event carrying a payload of type <typeparamref name="TPayload"/>.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => InternalSubscribe(action);

        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> action in Subscribers())
                action(payload);
        }
    }
}
