using System.Runtime.InteropServices;

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// Callback through which the engine reports its messages and asks whether to stop.
    /// </summary>
    [ComImport, Guid("CBC00803-5205-11D1-A694-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICBCHBStatus
    {
        void SetStatusMessage([In, MarshalAs(UnmanagedType.BStr)] string bstrMsg);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool CheckForCancel();
    }
}
