using System;
using System.Globalization;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Interface for creating projects that use a data file, defines methods
    /// to get / retrieve file name, etc.
    /// </summary>
    public interface IDataFile
    {

        /// <summary>
        /// Gets data file name for current project.
        /// </summary>
        /// <returns>Data file name or string.Empty if no file is present.</returns>
        String GetDataFile();

        /// <summary>
        /// Sets the data file name.
        /// </summary>
        /// <param name="strDataFile">Name of the file.</param>
        /// <returns><code>false</code> if method fails, otherwise <code>true</code>.</returns>
        bool SetDataFile(String strDataFile);

        /// <summary>
        /// Gets a summary of the data file.
        /// </summary>
        /// <param name="locale">Locale of the system.</param>
        /// <returns>Summary of data file that is present</returns>
        string GetDataSummary(CultureInfo locale);

    }

}
