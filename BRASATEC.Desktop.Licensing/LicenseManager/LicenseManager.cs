/*
 * Answers a product component's limit from the licences the server last granted, and falls back to
 * a fixed demonstration limit. UpdateLicensesAsync replaces the whole dictionary with the server's
 * answer for the product codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>Holds the licences the server granted; a product without one runs in demonstration mode.</summary>
    public class LicenseManager : ILicenseManager
    {
        // Demonstration limits; the Limits classes they mirror live in assemblies that reference this one.
        private const int CbcHbDemoRespondents = 5;        // CBCHBLimits_v5_0_0.MaxDemoRespondents (001)
        private const int ClusterDemoCases = 50;           // ClusterLimits_v3_0_0.MaxDemoCases (003)
        private const int HbRegDemoRespondents = 50;       // HBRegLimits_v1_0_0.MaxDemoRespondents (017)
        private const int LatentClassDemoRespondents = 50; // the demonstration note of ProjectEstimation (002)

        private readonly Licensing _licensing;
        /// <summary>
        /// Empty until the first update, so until then each product gets its demonstration limit.
        /// </summary>
        private IDictionary<ProductCode, int> _licences = new Dictionary<ProductCode, int>();

        public LicenseManager(Licensing licensing, IEventAggregator eventAggregator)
        {
            _licensing = licensing;
        }

        public int GetLicenseLimit(ProductCode product, LicenseComponent component)
        {
            // The demonstration limit is worked out first. A pair with no case in DemoLimit
            // therefore throws ArgumentException even when the product holds a licence.
            int demoLimit = DemoLimit(product, component);
            return _licences.TryGetValue(product, out int limit) ? limit : demoLimit;
        }

        public async Task UpdateLicensesAsync()
        {
            // Enum.GetValues yields a value once per name, and ClusterAnalysis and HBReg alias
            // CCEA and LODESTAR_HBREG. Distinct keeps those products from being requested twice.
            _licences = await _licensing.RequestLicensesAsync(Enum.GetValues(typeof(ProductCode)).Cast<ProductCode>().Distinct()).ConfigureAwait(false);
        }

        private static int DemoLimit(ProductCode product, LicenseComponent component)
        {
            // Matches the exact pair. For example, (CCEA, Cases), or its alias ClusterAnalysis,
            // gives 50, while (CCEA, Run) falls to default and throws.
            switch ((product, component))
            {
                case (ProductCode.CBCHB, LicenseComponent.Run): return CbcHbDemoRespondents;
                case (ProductCode.CCEA, LicenseComponent.Cases): return ClusterDemoCases;
                case (ProductCode.HBReg, LicenseComponent.Respondent): return HbRegDemoRespondents;
                case (ProductCode.LatentClassAnalysis, LicenseComponent.Analysis): return LatentClassDemoRespondents;
                default: throw new ArgumentException($"{product} has no {component} limit.");
            }
        }
    }
}
