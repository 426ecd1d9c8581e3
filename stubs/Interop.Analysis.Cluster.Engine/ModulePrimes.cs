// Stands in for the native cluster engine COM server (CoClusterEngine): its copy of the unlock table.
namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
    /// <summary>
    /// The engine's own copy of the program's ModulePrimes.ClusterEngine_v3 table.
    /// </summary>
    internal static class ModulePrimes
    {
        internal static readonly int[,] ClusterEngine_v3 =
        {
            {72907, 64013, 96589, 3373},
            {67891, 42131, 33013, 55763},
            {92951, 75641, 7451, 69661}
        };
    }
}
