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
	/// Available linkage methods for hierarchical clustering.
	/// </summary>
	public enum ENUM_LINKAGE_METHOD
	{

		/// <summary>
		/// Single linkage method.
		/// </summary>
		LM_SINGLE = 0,

		/// <summary>
		/// Average linkage method.
		/// </summary>
		LM_AVERAGE = 1,

		/// <summary>
		/// Complete linkage method.
		/// </summary>
		LM_COMPLETE = 2

	};

}
