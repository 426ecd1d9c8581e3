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
	/// Used for setting parameters for a K-means cluster analysis solution.
	/// </summary>
	[ComImport]
	[Guid("CBC01805-5205-11D1-A694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IKMeansEngine : IClusterEngine
	{

		/// <summary>
		/// Sets up parameters for a K-means cluster analysis solution.
		/// </summary>
		/// <param name="lMinGroups">Minimum groups to estimate.</param>
		/// <param name="lMaxGroups">Maximum groups to estimate.</param>
		/// <param name="lNumReplications">Number of random replications to use for each K-means ensemble run.</param>
		/// <param name="lMaxIterations">Number of iterations per random replication run.</param>
		/// <param name="lMinGroupSize">Minimum group size allowed for a K-means run.</param>
		/// <param name="dOutlierDistance">Minimum distance from group center to define a case as an outlier.</param>
		/// <param name="enumStart">Type of strategy to use for estimation.</param>
		/// <param name="lRandomSeed">Seed value to use for the random start.</param>
		/// <param name="vbShowSortedDeviations">Include details in ensemble log?</param>
		/// <param name="vbTabulateAllSolutions">Include details for all solutions in ensemble log?</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetParameters([In] int lMinGroups, [In] int lMaxGroups, [In] int lNumReplications, [In] int lMaxIterations, [In] int lMinGroupSize, [In] double dOutlierDistance, [In] ENUM_START_STRATEGY enumStart, [In] int lRandomSeed, [In] bool vbShowSortedDeviations, [In] bool vbTabulateAllSolutions);

		/// <summary>
		/// Adds a user start case for a user start run.
		/// </summary>
		/// <param name="lCaseNum">Zero-based case index.</param>
		/// <param name="psalGroupMembership">Case grouping membership for each K-means ensemble run.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddUserStartCase([In] int lCaseNum, [In] [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] ref int[] psalGroupMembership);

		/// <summary>
		/// Sets the user supplied means to use for a user supplied means
		/// K-means analysis.
		/// </summary>
		/// <param name="lNumGroups">Number of groups.</param>
		/// <param name="psadGroupVariables">Means of each group for each variable.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddUserGroupMeans([In] int lNumGroups, [In] [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] ref double[] psadGroupVariables);

	}

}
