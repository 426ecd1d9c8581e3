namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>The licensed products; the programs and their data libraries name some of them differently.</summary>
    public enum ProductCode
    {
        CBCHB = 1,
        CCEA = 2,
        ClusterAnalysis = CCEA,
        LODESTAR_HBREG = 3,
        HBReg = LODESTAR_HBREG,
        LatentClassAnalysis = 4
    }
}
