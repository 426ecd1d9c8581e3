using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using BRASATEC.LicenseServer;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>Client of the licence server.</summary>
    public class Licensing
    {
        private readonly bool _throwExceptions;
        private readonly LicenseService _server = new LicenseService();

        /// <param name="throwExceptions">True to let a failed request throw; false to count it as refused.</param>
        public Licensing(bool throwExceptions)
        {
            _throwExceptions = throwExceptions;
        }

        /// <summary>Asks the server for each product's licence and answers the limits it granted.</summary>
        public async Task<IDictionary<ProductCode, int>> RequestLicensesAsync(IEnumerable<ProductCode> products)
        {
            var licences = new Dictionary<ProductCode, int>();
            foreach (ProductCode product in products)
            {
                try
                {
                    LicenseReply reply = await _server.RequestAsync(product.ToString(), Environment.MachineName).ConfigureAwait(false);
                    if (reply.Limit.HasValue)
                        licences[product] = reply.Limit.Value;
                    else
                        Trace.WriteLine(reply.Message);
                }
                catch (Exception e) when (!_throwExceptions)
                {
                    Trace.WriteLine($"The licence request for {product} failed: {e.Message}");
                }
            }
            return licences;
        }
    }
}
