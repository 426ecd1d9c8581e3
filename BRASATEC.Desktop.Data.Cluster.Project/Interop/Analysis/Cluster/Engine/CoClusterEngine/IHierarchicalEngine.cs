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
	/// Used for setting parameters for a hierarchical cluster analysis solution.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("CBC01807-5205-11D1-A694-444553540000")]
	public interface IHierarchicalEngine : IClusterEngine
	{

		/// <summary>
		/// Sets up parameters for a hierarchical cluster analysis.
		/// </summary>
		/// <param name="lMinGroups">Minimum groups to estimate.</param>
		/// <param name="lMaxGroups">Maximum groups to estimate.</param>
		/// <param name="enumLinkage">Linkage method of hierarchical cluster analysis.</param>
		/// <param name="vbShowSortedDeviations">Include details in ensemble log?</param>
		/// <param name="vbTabulateAllSolutions">Include details for all solutions in ensemble log?</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetParameters([In] int lMinGroups, [In] int lMaxGroups, [In] ENUM_LINKAGE_METHOD enumLinkage, [In] bool vbShowSortedDeviations, [In] bool vbTabulateAllSolutions);

	}

}
