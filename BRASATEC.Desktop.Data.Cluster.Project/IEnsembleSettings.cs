using System;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
	/// <summary>
	/// Defines standard methods for a component to implement that will support
	/// full ensemble clustering runs.
	/// </summary>
	public interface IEnsembleSettings
	{

		#region Use Custom Ensemble File

		/// <summary>
		/// Gets the Use Custom Ensemble setting.
		/// </summary>
		/// <param name="bValue"><code>true</code> if custom ensemble file should be used.</param>
		/// <param name="bDefault"><code>true</code> if setting is the same as its default.</param>
		void GetUseCustomEnsembleFile(ref bool bValue, ref bool bDefault);

		/// <summary>
		/// Sets the Use Custom Ensemble setting value.
		/// </summary>
		/// <param name="bValue"><code>true</code> if custom ensemble file should be used.</param>
		/// <returns><code>false</code> if operation couldn't complete, otherwise successful.</returns>
		bool SetUseCustomEnsembleFile(bool bValue);

		#endregion

		#region Custom Ensemble File

		/// <summary>
		/// Gets the name of the file containing custom ensemble grouping info if in use.
		/// </summary>
		/// <returns>Custom ensemble file name or string.Empty if no file.</returns>
		string GetCustomEnsembleFile();

		/// <summary>
		/// Sets the custom ensemble file name.
		/// </summary>
		/// <param name="strCustomEnsembleFile">Name of the custom ensemble file name.</param>
		/// <returns><code>false</code> if operation could not complete, otherwise <code>true</code>.</returns>
		bool SetCustomEnsembleFile(string strCustomEnsembleFile);

		#endregion

		#region Individual Ensemble Run Settings

		/// <summary>
		/// Gets the number of ensemble runs for current ensemble settings.
		/// </summary>
		/// <returns>Number of ensemble runs for current ensemble settings.</returns>
		int GetNumEnsembleRuns();

		/// <summary>
		/// Gets the method for an ensemble run at a given index.
		/// </summary>
		/// <param name="iIdx">Index of ensemble run to get method for.</param>
		/// <returns>Method of ensemble, k-means or hierarchical.</returns>
		ClusterMethod GetEnsembleRunMethod(int iIdx);

		/// <summary>
		/// Gets k-means ensemble run info for a given ensemble run at
		/// the given index.
		/// </summary>
		/// <param name="iIdx">Index of ensemble run to retrieve options for.</param>
		/// <param name="iNumGroups">Number of groups for k-means ensemble run.</param>
		/// <param name="enumStart">Starting strategy for the k-means ensemble run.</param>
		void GetEnsembleRunInfo(int iIdx, ref int iNumGroups, ref StartingStrategy enumStart);

		/// <summary>
		/// Gets hierarchical ensemble run info for a given ensemble run at
		/// the given index.
		/// </summary>
		/// <param name="iIdx">Index of ensemble run to retrieve options for.</param>
		/// <param name="iNumGroups">Number of groups for hierarchical ensemble run.</param>
		/// <param name="enumLinkage">Linkage method for the hierarchical ensemble run.</param>
		void GetEnsembleRunInfo(int iIdx, ref int iNumGroups, ref HierarchicalLinkageMethod enumLinkage);

		/// <summary>
		/// Sets k-means ensemble run info for a given ensemble run at
		/// the given index.
		/// </summary>
		/// <param name="iIdx">Index of ensemble run to set options for.</param>
		/// <param name="iNumGroups">Number of groups for k-means ensemble run.</param>
		/// <param name="enumStart">Starting strategy for the k-means ensemble run.</param>
		/// <returns><code>false</code> if operation couldn't complete, otherwise successful.</returns>
		bool SetEnsembleRunInfo(int iIdx, int iNumGroups, StartingStrategy enumStart);

		/// <summary>
		/// Sets hierarchical ensemble run info for a given ensemble run at
		/// the given index.
		/// </summary>
		/// <param name="iIdx">Index of ensemble run to set options for.</param>
		/// <param name="iNumGroups">Number of groups for hierarchical ensemble run.</param>
		/// <param name="enumLinkage">Linkage method for the hierarchical ensemble run.</param>
		/// <returns><code>false</code> if operation couldn't complete, otherwise successful.</returns>
		bool SetEnsembleRunInfo(int iIdx, int iNumGroups, HierarchicalLinkageMethod enumLinkage);

		/// <summary>
		/// Adds an ensemble run to the current ensemble settings, k-means run.
		/// </summary>
		/// <param name="iNumGroups">Number of groups for k-means ensemble run.</param>
		/// <param name="enumStart">Starting strategy for the k-means ensemble run.</param>
		/// <returns><code>false</code> if operation couldn't complete, otherwise successful.</returns>
		bool AddEnsembleRun(int iNumGroups, StartingStrategy enumStart);

		/// <summary>
		/// Adds an ensemble run to the current ensemble settings, hierarchical run.
		/// </summary>
		/// <param name="iNumGroups">Number of groups for hierarchical run.</param>
		/// <param name="enumLinkage">Linkage method for the hierarchical ensemble run.</param>
		/// <returns><code>false</code> if operation couldn't complete, otherwise successful.</returns>
		bool AddEnsembleRun(int iNumGroups, HierarchicalLinkageMethod enumLinkage);

		/// <summary>
		/// Removes an ensemble run at a given index.
		/// </summary>
		/// <param name="iIdx">Index of ensemble run to remove from options.</param>
		/// <returns><code>false</code> if operation couldn't complete, otherwise successful.</returns>
		bool RemoveEnsembleRun(int iIdx);

		#endregion
	}

}
