namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Flags that choose which output files are written after an estimation. Each flag can be set
    /// on its own.
    /// </summary>
    public interface IOutputFileOptions
    {

        /// <summary>
        /// Write cluster means to output.
        /// </summary>
        bool WriteGroupMeans { get; set; }

        /// <summary>
        /// Write out case membership file?
        /// </summary>
        bool WriteGroupMembership { get; set; }

        /// <summary>
        /// Write out details of ensemble deviance values?
        /// </summary>
        bool WriteEnsemble { get; set; }

        /// <summary>
        /// Write out full log of the estimation?
        /// </summary>
        bool WriteLog { get; set; }
    }
}
