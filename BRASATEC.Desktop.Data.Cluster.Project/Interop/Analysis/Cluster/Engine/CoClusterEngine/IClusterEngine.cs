using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
	/// <summary>
	/// Common part of the three cluster engines: variables, cases and the estimation itself.
	/// </summary>
	[ComImport]
	[Guid("CBC01801-5205-11D1-A694-444553540000")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IClusterEngine
	{

		/// <summary>
		/// Sets the labels of the variables each case carries.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetVariableLabels([In] [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] ref string[] psaLabels);

		/// <summary>
		/// Adds a case; false (with the reason in pbstrFail) when the case is rejected.
		/// </summary>
		/// <param name="lCaseNum">Zero-based case index.</param>
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool AddCase([In] int lCaseNum, [In] [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] ref double[] psadValues, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string pbstrFail);

		/// <summary>
		/// Computes every solution, streaming the log through the status; false on failure.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool Estimate([In] [MarshalAs(UnmanagedType.Interface)] IClusterStatus pStatus);

	}

}
