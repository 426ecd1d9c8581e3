namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// The v3.0 project file (root element = class name, namespace "CCAProject"): the k-means
    /// elements of the current format, no ensemble. Read only; saving writes the current format.
    /// </summary>
    public class CCAProjectParams_v3_0_0 : ClusterProjectParams_v3_1_0
    {
        /// <summary>
        /// Elements a v3.0 file lacks keep the current defaults; the ensemble is the default one.
        /// </summary>
        public CCAProjectParams_v3_0_0()
        {
            var defaults = new ClusterProjectParameters().ToSerializableParams();
            foreach (var property in typeof(ClusterProjectParams_v3_1_0).GetProperties())
                property.SetValue(this, property.GetValue(defaults));
        }
    }
}
