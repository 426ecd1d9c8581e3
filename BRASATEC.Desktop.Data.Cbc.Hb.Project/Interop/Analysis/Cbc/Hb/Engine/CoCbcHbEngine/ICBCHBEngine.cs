using System.Runtime.InteropServices;

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// The CBC/HB estimation engine: estimates the part-worths of a finished build file.
    /// </summary>
    [ComImport, Guid("CBC00802-5205-11D1-A694-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICBCHBEngine
    {
        /// <summary>Runs the estimation to its end; graph may be null (silent runs).</summary>
        void Estimate([In, MarshalAs(UnmanagedType.BStr)] string bstrBuildFile, [In] IUtilityGraph2 pGraph, [In] ICBCHBStatus pStatus);
    }
}
