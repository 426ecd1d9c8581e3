// Stands in for the Prism event aggregator (Prism.Events), which no registry here serves.
using System;

namespace Prism.Events
{
    /// <summary>An event without payload.</summary>
    public class PubSubEvent : EventBase
    {
        public void Subscribe(Action action) => InternalSubscribe(action);

        /// <summary>Calls every subscriber on the publishing thread.</summary>
        public void Publish()
        {
            foreach (Action action in Subscribers())
                action();
        }
    }
}
