using System;
using System.Globalization;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Defines standard of methods for a project to implement when 
    /// using variables.
    /// </summary>
    public interface IDataFilters
    {

        /// <summary>
        /// Gets the number of variable filters.
        /// </summary>
        /// <returns>The number of variable filters or -1 if not implemented.</returns>
        int GetNumVarFilters();

        /// <summary>
        /// Indicates if variable is included in analysis.
        /// </summary>
        /// <param name="iVar">Index of variable to check.</param>
        /// <param name="strLabel">Returns label of variable to test.</param>
        /// <returns><code>true</code> if variable is included, <code>false</code> if variable is not included in analysis.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if iVar is out of range.</exception>
        bool GetIncludeVariable(int iVar, ref String strLabel);

        /// <summary>
        /// Sets include variable to a given value.
        /// </summary>
        /// <param name="iVar">Index of variable to change value.</param>
        /// <param name="bInclude"><code>true</code> to include variable otherwise false.</param>
        /// <returns><code>false</code> if operation couldn't complete, otherwise successful.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if iVar is out of range.</exception>
        bool SetIncludeVariable(int iVar, bool bInclude);

        /// <summary>
        /// Builds variable label objects from the data file set in the project.
        /// </summary>
        /// <param name="locale">System locale.</param>
        /// <returns><code>true</code> if file was read and filters were built, otherwise <code>false</code>.</returns>
        bool BuildVarsFromDataFile(CultureInfo locale);

    }

}
