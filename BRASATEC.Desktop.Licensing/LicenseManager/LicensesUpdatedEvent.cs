using Prism.Events;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>Published by <see cref="LicenseManager"/> after the licences were asked for again.</summary>
    public class LicensesUpdatedEvent : PubSubEvent
    {
    }
}
