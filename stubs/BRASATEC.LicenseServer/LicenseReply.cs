// Stands in for the licence server's reply (the server is outside code).
namespace BRASATEC.LicenseServer
{
    /// <summary>The server's answer to one licence request.</summary>
    public sealed class LicenseReply
    {
        public LicenseReply(int? limit, string message)
        {
            Limit = limit;
            Message = message;
        }

        /// <summary>The licensed limit, or null when the server refuses.</summary>
        public int? Limit { get; }

        public string Message { get; }
    }
}
