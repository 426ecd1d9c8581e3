using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
	/// <summary>
	/// The ensemble behind the consensus solutions (which are the IClusterResults solutions).
	/// </summary>
	[ComImport]
	[Guid("CBC0180A-5205-11D1-A694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEnsembleResults : IClusterResults
	{

		/// <summary>
		/// Number of ensemble runs (custom solutions included).
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetNumRuns();

		/// <summary>
		/// Short description of the run, e.g. "KMeans 3 distance 1", "Hierarchical 4 average 1" or "Custom 4".
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		string GetRunLabel([In] int lRun);

		/// <summary>
		/// Group of each case in the run, from 1.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		int[] GetRunMembership([In] int lRun);

	}

}
