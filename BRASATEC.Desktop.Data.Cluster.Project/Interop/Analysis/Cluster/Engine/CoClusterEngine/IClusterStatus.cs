using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
	/// <summary>
	/// Callback that receives the engine's log and progress; implemented by the caller.
	/// </summary>
	[ComImport]
	[Guid("CBC01802-5205-11D1-A694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IClusterStatus
	{

		/// <summary>
		/// Appends text to the log.
		/// </summary>
		/// <param name="bstrMessage">Text to append (lines end with "\n").</param>
		/// <param name="dProgress">Fraction of the estimation done, 0 to 1.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddMessage([In] [MarshalAs(UnmanagedType.BStr)] string bstrMessage, [In] double dProgress);

		/// <summary>
		/// Writes the whole log to the given file.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetFinalReport([In] [MarshalAs(UnmanagedType.BStr)] string bstrFile);

	}

}
