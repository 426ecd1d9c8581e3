// Stands in for the Prism event aggregator (Prism.Events), which no registry here serves.
namespace Prism.Events
{
    /// <summary>Identifies one subscription (by reference) so that it can be removed.</summary>
    public sealed class SubscriptionToken
    {
    }
}
