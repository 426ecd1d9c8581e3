using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
	/// <summary>
	/// The solutions of an estimation, one per group count from the minimum to the maximum.
	/// Cases are the accepted ones, in the order they were added.
	/// </summary>
	[ComImport]
	[Guid("CBC01803-5205-11D1-A694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IClusterResults
	{

		/// <summary>
		/// Number of solutions; solution 0 has the fewest groups.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetNumSolutions();

		/// <summary>
		/// Number of groups of the solution.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetNumGroups([In] int lSolution);

		/// <summary>
		/// Group means, [group, variable], variables in the order of their labels.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		double[,] GetGroupMeans([In] int lSolution);

		/// <summary>
		/// Group of each case, 1 to GetNumGroups.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int[] GetMembership([In] int lSolution);

	}

}
