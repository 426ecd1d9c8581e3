// Stands in for the licence server (outside code): it holds no licences and refuses every request.
using System.Threading.Tasks;

namespace BRASATEC.LicenseServer
{
    /// <summary>Answers licence requests; this stand-in has no licence to give, so every answer is a refusal.</summary>
    public sealed class LicenseService
    {
        public Task<LicenseReply> RequestAsync(string product, string machine) =>
            Task.FromResult(new LicenseReply(null, $"No licence for {product} is registered for {machine}."));
    }
}
