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
	/// Available starting strategies for cluster estimation.
	/// </summary>
	public enum ENUM_START_STRATEGY
	{

		/// <summary>
		/// Distance strategy.
		/// </summary>
		SS_DISTANCE,

		/// <summary>
		/// Hierarchical strategy.
		/// </summary>
		SS_HIERARCHICAL,

		/// <summary>
		/// Density strategy.
		/// </summary>
		SS_DENSITY,

		/// <summary>
		/// Mixed strategy.
		/// </summary>
		SS_MIXED,

		/// <summary>
		/// Random strategy.
		/// </summary>
		SS_RANDOM,

		/// <summary>
		/// User supplied cases.
		/// </summary>
		SS_USER_CASE,

		/// <summary>
		/// User supplied mean vectors.
		/// </summary>
		SS_USER_MEAN

	};

}
