using System;

namespace BRASATEC.Desktop.Data.Cluster.Project
{

    /// <summary>
    /// Defines standard methods for a project to implement that will support
    /// K-means, hierarchical cluster analysis, and ensemble cluster methods.
    /// </summary>
    public interface IEstimationSettings
    {

        #region Cluster Method

        /// <summary>
        /// Gets the current cluster method.
        /// </summary>
        /// <param name="enumDefault">Default value of method, k-means.</param>
        /// <returns>Cluster method in use.</returns>
        ClusterMethod GetClusterMethod(ref ClusterMethod enumDefault);

        /// <summary>
        /// Sets the current cluster method.
        /// </summary>
        /// <param name="enumMethod">Method to use, k-means, hierarchical or ensemble.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetClusterMethod(ClusterMethod enumMethod);

        #endregion

        #region Minimum # Groups

        /// <summary>
        /// Gets the minimum number of groups to analyze for.
        /// </summary>
        /// <param name="iValue">Value of minimum number of groups.</param>
        /// <param name="iDefault">Default value for minimum number of groups.</param>
        /// <param name="iMin">Minimum value number of groups may be.</param>
        /// <param name="iMax">Maximum value number of groups may be.</param>
        void GetMinGroups(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

        /// <summary>
        /// Sets the minimum number of groups to analyze for.
        /// </summary>
        /// <param name="iValue">Value of minimum number to set groups too.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetMinGroups(int iValue);

        #endregion

        #region Maximum # Groups

        /// <summary>
        /// Gets the maximum number of groups to analyze for.
        /// </summary>
        /// <param name="iValue">Value of maximum number of groups.</param>
        /// <param name="iDefault">Default value for maximum number of groups.</param>
        /// <param name="iMin">Minimum value number of groups.</param>
        /// <param name="iMax">Maximum value number of groups.</param>
        void GetMaxGroups(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

        /// <summary>
        /// Sets the maximum number of groups to analyze for.
        /// </summary>
        /// <param name="iValue">Value of maximum number to set groups too.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetMaxGroups(int iValue);

        #endregion

        #region Number Replications

        /// <summary>
        /// Gets number of times to replicate a K-Means estimation.
        /// </summary>
        /// <param name="iValue">Value of number of replications.</param>
        /// <param name="iDefault">Default value for number of replications.</param>
        /// <param name="iMin">Minimum value for number of replications.</param>
        /// <param name="iMax">Maximum value for number of replications.</param>
        void GetNumReplications(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

        /// <summary>
        /// Sets the number of times to replicate a K-Means estimation.
        /// </summary>
        /// <param name="iValue">Value of number to replicate estimation.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetNumReplications(int iValue);

        #endregion

        #region Maximum # Iterations

        /// <summary>
        /// Gets maximum number of iterations to run K-Means estimations.
        /// </summary>
        /// <param name="iValue">Value of number of iterations.</param>
        /// <param name="iDefault">Default value for number of iterations.</param>
        /// <param name="iMin">Minimum value for number of iterations.</param>
        /// <param name="iMax">Maximum value for number of iterations.</param>
        void GetMaxIterations(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

        /// <summary>
        /// Sets the maximum number of iterations to run K-Means estimations.
        /// </summary>
        /// <param name="iValue">Value of number of iterations.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetMaxIterations(int iValue);

        #endregion

        #region Minimum Group Size

        /// <summary>
        /// Gets the minimum group size allowed.
        /// </summary>
        /// <param name="iValue">Value of minimum group size.</param>
        /// <param name="iDefault">Default value for minimum group size.</param>
        /// <param name="iMin">Minimum value for minimum group size.</param>
        /// <param name="iMax">Maximum value for minimum group size.</param>
        void GetMinGroupSize(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

        /// <summary>
        /// Sets the minimum group size allowed.
        /// </summary>
        /// <param name="iValue">Value of number for minimum group size.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetMinGroupSize(int iValue);

        #endregion

        #region Include All Cases

        /// <summary>
        /// Gets the Include All Cases setting.
        /// </summary>
        /// <param name="bValue"><code>true</code> if outliers are included.</param>
        /// <param name="bDefault"><code>true</code> if setting is the same as its default.</param>
        void GetIncludeAllCases(ref bool bValue, ref bool bDefault);

        /// <summary>
        /// Sets the Include All Cases setting status.
        /// </summary>
        /// <param name="bValue"><code>true</code> if outliers to be included.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetIncludeAllCases(bool bValue);

        #endregion

        #region Outlier Distance

        /// <summary>
        /// Gets the outlier distance setting.
        /// </summary>
        /// <param name="dValue">Value of outlier distance.</param>
        /// <param name="dDefault">Default value of outlier distance.</param>
        /// <param name="dMin">Minimum value for outlier distance.</param>
        /// <param name="dMax">Maximum value for outlier distance.</param>
        void GetOutlierDistance(ref double dValue, ref double dDefault, ref double dMin, ref double dMax);

        /// <summary>
        /// Sets the outlier distance setting.
        /// </summary>
        /// <param name="dValue">Value of distance to set.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetOutlierDistance(double dValue);

        #endregion

        #region Standardize

        /// <summary>
        /// Gets the Standardize setting.
        /// </summary>
        /// <param name="bValue"><code>true</code> if data should be standardized, otherwise standardize data is appropriate for continuous data.</param>
        /// <param name="bDefault"><code>true</code> if setting is the same as its default.</param>
        void GetStandardize(ref bool bValue, ref bool bDefault);

        /// <summary>
        /// Sets the Standardize setting.
        /// </summary>
        /// <param name="bValue"><code>true</code> if data is to be standardized, otherwise standardize data is appropriate for continuous data.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetStandardize(bool bValue);

        #endregion

        #region Center

        /// <summary>
        /// Gets the Center setting.
        /// </summary>
        /// <param name="bValue"><code>true</code> if data should be centered.</param>
        /// <param name="bDefault"><code>true</code> if setting is the same as its default.</param>
        void GetCenter(ref bool bValue, ref bool bDefault);

        /// <summary>
        /// Sets the Center setting.
        /// </summary>
        /// <param name="bValue"><code>true</code> if data is to be centered.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetCenter(bool bValue);

        #endregion

        #region Starting Strategy

        /// <summary>
        /// Gets starting strategy for K-means estimation.
        /// </summary>
        /// <param name="enumDefault">Default starting strategy.</param>
        /// <returns>Starting strategy.</returns>
        StartingStrategy GetStartingStrategy(ref StartingStrategy enumDefault);

        /// <summary>
        /// Sets the starting strategy for K-means estimation.
        /// </summary>
        /// <param name="enumStart">Starting strategy to set.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetStartingStrategy(StartingStrategy enumStart);

        #endregion

        #region User Start File

        /// <summary>
        /// Gets the name of the file containing user-supplied seed cases if in use.
        /// </summary>
        /// <returns><code>string.Empty</code> if setting not set, otherwise path to user start file.</returns>
        String GetUserStartFile();

        /// <summary>
        /// Sets the user-supplied seed cases file name.
        /// </summary>
        /// <param name="strUserStartFile">Path to file containing user defined start data.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetUserStartFile(String strUserStartFile);

        #endregion

        #region Minimum # Groups Defined by User Start File

        /// <summary>
        /// Gets the minimum number of groups to analyze for using the
        /// user-supplied seed cases file.
        /// </summary>
        /// <param name="iValue">Value of minimum number of groups.</param>
        /// <param name="iDefault">Default value for minimum number of groups.</param>
        /// <param name="iMin">Minimum value number of groups may be.</param>
        /// <param name="iMax">Maximum value number of groups may be.</param>
        void GetMinUserStartGroups(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

        /// <summary>
        /// Sets the minimum number of groups to analyze for using the 
        /// user-supplied seed cases file.
        /// </summary>
        /// <param name="iValue">Value of minimum number to set groups too.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetMinUserStartGroups(int iValue);

        #endregion

        #region Maximum # Groups Defined by User Start File

        /// <summary>
        /// Gets the maximum number of groups to analyze for using the
        /// user-supplied seed cases file.
        /// </summary>
        /// <param name="iValue">Value of maximum number of groups.</param>
        /// <param name="iDefault">Default value for maximum number of groups.</param>
        /// <param name="iMin">Minimum value number of groups.</param>
        /// <param name="iMax">Maximum value number of groups.</param>
        void GetMaxUserStartGroups(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

        /// <summary>
        /// Sets the maximum number of groups to analyze for using the
        /// user-supplied seed cases file.
        /// </summary>
        /// <param name="iValue">Value of maximum number to set groups too.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetMaxUserStartGroups(int iValue);

        #endregion

        #region Random Seed

        /// <summary>
        /// Gets the random seed.
        /// </summary>
        /// <param name="iValue">Value of random seed.</param>
        /// <param name="iDefault">Default value for random seed.</param>
        /// <param name="iMin">Minimum value for random seed.</param>
        /// <param name="iMax">Maximum value for random seed.</param>
        void GetRandomSeed(ref int iValue, ref int iDefault, ref int iMin, ref int iMax);

        /// <summary>
        /// Sets the random seed.
        /// </summary>
        /// <param name="iValue">Seed value to set.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetRandomSeed(int iValue);

        #endregion

        #region Hierarchical Linkage Method

        /// <summary>
        /// Gets linkage method for hierarchical cluster analysis.
        /// </summary>
        /// <param name="enumDefault">Default linkage method.</param>
        /// <returns>Hierarchical linkage method.</returns>
        HierarchicalLinkageMethod GetLinkageMethod(ref HierarchicalLinkageMethod enumDefault);

        /// <summary>
        /// Sets linkage method for hierarchical cluster analysis.
        /// </summary>
        /// <param name="enumLinkage">Linkage method to use.</param>
        /// <returns><code>false</code> if operation could not complete, otherwise succesful.</returns>
        bool SetLinkageMethod(HierarchicalLinkageMethod enumLinkage);

        #endregion

    }

}
