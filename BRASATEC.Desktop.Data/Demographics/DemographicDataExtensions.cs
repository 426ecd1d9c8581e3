using System.Threading;

namespace BRASATEC.Desktop.Legacy.Demographics
{
    public static class DemographicDataExtensions
    {
        /// <summary>Reads the demographics file without a way to cancel.</summary>
        public static void ReadDemographicFile(this IDemographicData data)
        {
            data.ReadDemographicFile(CancellationToken.None);
        }
    }
}
