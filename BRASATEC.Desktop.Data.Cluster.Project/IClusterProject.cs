using System.Collections.Generic;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// The cluster project as the program sees it: file, data, filters and settings.
    /// </summary>
    public interface IClusterProject : IProject, IDataFile, IDataFilters, IEstimationSettings, IEnsembleSettings
    {
        /// <summary>
        /// Lists the errors and warnings that stop or concern an estimate.
        /// </summary>
        IEnumerable<ErrorQueryInfo> QueryErrors(params object[] param);
    }
}
