namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Methods available for clustering.
    /// </summary>
    public enum ClusterMethod
    {

        /// <summary>
        /// K-means clustering.
        /// </summary>
        KMeans,
        /// <summary>
        /// Hierarchical clustering.
        /// </summary>
        Hierarchical,
        /// <summary>
        /// Ensemble clustering.
        /// </summary>
        Ensemble,
        CLUSTER_METHOD_KMEANS = KMeans, CLUSTER_METHOD_HIERARCHICAL = Hierarchical

    };

}
