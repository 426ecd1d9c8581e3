namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// One member run of an ensemble: k-means with a start strategy or hierarchical with a linkage.
    /// </summary>
    public class EnsembleRun
    {
        public ClusterMethod Method { get; set; }
        public int NumGroups { get; set; }
        public StartingStrategy StartStrategy { get; set; }
        public HierarchicalLinkageMethod Linkage { get; set; }

        public static EnsembleRun CreateKMeans(int numGroups, StartingStrategy start)
        {
            return new EnsembleRun { Method = ClusterMethod.KMeans, NumGroups = numGroups, StartStrategy = start };
        }

        public static EnsembleRun CreateHierarchical(int numGroups, HierarchicalLinkageMethod linkage)
        {
            return new EnsembleRun { Method = ClusterMethod.Hierarchical, NumGroups = numGroups, Linkage = linkage };
        }
    }
}
