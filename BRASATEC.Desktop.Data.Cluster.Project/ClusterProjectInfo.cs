using System.IO;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// File types of a cluster project.
    /// </summary>
    public static class ClusterProjectInfo
    {
        public const string FileFilter = "CCEA Project Files (*.ccea)|*.ccea|All Files (*.*)|*.*";
        public const string DataFileFilter = "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*";

        /// <summary>
        /// The project file sits beside its data file: data.csv gives data.ccea.
        /// </summary>
        public static string CreateProjectFileName(string dataFile)
        {
            return Path.ChangeExtension(dataFile, ".ccea");
        }
    }
}
