using Interop.Analysis.Cluster.Engine.CoClusterEngine;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
	/// <summary>
	/// Used for setting parameters for a full ensemble run.
	/// </summary>
	[ComImport]
	[Guid("CBC01809-5205-11D1-A694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEnsembleEngine : IClusterEngine
	{

		/// <summary>
		/// Sets the parameters for the full ensemble run.
		/// </summary>
		/// <param name="lMinGroups">Minimum groups to estimate.</param>
		/// <param name="lMaxGroups">Maximum groups to estimate.</param>
		/// <param name="vbCustomEnsemble">Custom ensemble or automatic.</param>
		/// <param name="lRandomSeed">Seed to use for random start.</param>
		/// <param name="vbShowSortedDeviations">Include details in ensemble log?</param>
		/// <param name="vbTabulateAllSolutions">Include details for all solutions in ensemble log?</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetParameters([In] int lMinGroups, [In] int lMaxGroups, [In] bool vbCustomEnsemble, [In] int lRandomSeed, [In] bool vbShowSortedDeviations, [In] bool vbTabulateAllSolutions);

		/// <summary>
		/// Adds a K-means ensemble run.
		/// </summary>
		/// <param name="lNumGroups">Number of groups.</param>
		/// <param name="enumStart">Starting strategy for this run.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddKMeansRun([In] int lNumGroups, [In] ENUM_START_STRATEGY enumStart);

		/// <summary>
		/// Adds a hierarchical ensemble run.
		/// </summary>
		/// <param name="lNumGroups">Number of groups.</param>
		/// <param name="enumLinkage">Linkage method to used for the hierarchical ensemble run.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddHierarchicalRun([In] int lNumGroups, [In] ENUM_LINKAGE_METHOD enumLinkage);

		/// <summary>
		/// Sets custom ensemble info for a custom ensemble run.
		/// </summary>
		/// <param name="psalGroupSolutions">Number of groups for each ensemble solution.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetCustomEnsembleInfo([In] [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] ref int[] psalGroupSolutions);

		/// <summary>
		/// Sets the custom ensemble grouping for a give case of a custom ensemble run.
		/// </summary>
		/// <param name="lCaseNum">Zero-based case index.</param>
		/// <param name="psalGroupMembership">Case grouping membership for each ensemble solution.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddCustomEnsembleCase([In] int lCaseNum, [In] [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] ref int[] psalGroupMembership);

	}

}
