// Stands in for the Prism event aggregator (Prism.Events), which no registry here serves.
namespace Prism.Events
{
    /// <summary>Hands out one shared instance of each event type.</summary>
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }
}
