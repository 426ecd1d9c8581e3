namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Three-by-four table of constants for unlocking the cluster engines.
    /// </summary>
    internal sealed class ModulePrimes
    {
        public static readonly int[,] ClusterEngine_v3 =
        {
            {72907, 64013, 96589, 3373},
            {67891, 42131, 33013, 55763},
            {92951, 75641, 7451, 69661}
        };
    }
}
