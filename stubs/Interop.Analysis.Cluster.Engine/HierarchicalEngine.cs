// Stands in for the native cluster engine COM server (CoClusterEngine): the hierarchical engine coclass.
using System.Runtime.InteropServices;

namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
    /// <summary>
    /// Agglomerative clustering of Euclidean distances, cut at each group count.
    /// </summary>
    [Guid("CBC01806-5205-11D1-A694-444553540000")]
    public class HierarchicalEngine : ClusterEngineBase, IHierarchicalEngine
    {
        ENUM_LINKAGE_METHOD _linkage = ENUM_LINKAGE_METHOD.LM_AVERAGE;

        static readonly string[] LinkageNames = { "single", "average", "complete" };

        public void SetParameters(int minGroups, int maxGroups, ENUM_LINKAGE_METHOD linkage, bool showSortedDeviations, bool tabulateAllSolutions)
        {
            MinGroups = minGroups; MaxGroups = maxGroups; _linkage = linkage;
            ShowSortedDeviations = showSortedDeviations; TabulateAllSolutions = tabulateAllSolutions;
        }

        protected override void Compute()
        {
            int max = System.Math.Min(MaxGroups, Data.Length - 1);
            if (max < MinGroups) return;
            var cuts = ClusterAlgorithms.Hierarchical(ClusterAlgorithms.DistanceMatrix(Data), _linkage, MinGroups, max);
            for (int g = MinGroups; g <= max; g++)
                AddSolution(g, cuts[g - MinGroups], string.Format("Hierarchical solution with {0} groups ({1} linkage)", g, LinkageNames[(int)_linkage]), 0, (g - MinGroups + 1.0) / (max - MinGroups + 1));
        }
    }
}
