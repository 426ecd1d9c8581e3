/*
 * Declares the engine's view of the utility graph window as a COM interface, so the estimation
 * engine can be handed a graph object through ICBCHBEngine.Estimate. Because the interface is
 * IUnknown-based, each member's position in the declaration is its vtable slot. The members
 * therefore keep the same order as IUtilityGraph, with SetParentWindow added last.
 */
using System.Runtime.InteropServices;

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// The utility graph window as the engine's type library declares it (the graph's
    /// IUtilityGraph2 with the base methods in vtable order).
    /// </summary>
    [ComImport, Guid("CBC00C03-5205-11D1-A694-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUtilityGraph2
    {
        /// <summary>
        /// Reordering, inserting or removing any member shifts every later vtable slot, so calls
        /// would land on the wrong native method.
        /// </summary>
        void ShowGraph([In, MarshalAs(UnmanagedType.BStr)] string bstrTitle);
        void SetGraphLegendText([In, MarshalAs(UnmanagedType.BStr)] string bstrLegend, [In, MarshalAs(UnmanagedType.BStr)] string bstrHorzAxis, [In, MarshalAs(UnmanagedType.BStr)] string bstrVertAxis);
        void SetGraphXScale([In] int lXConvergence, [In] int lTotalIters);
        void SetGraphStatistics([In, MarshalAs(UnmanagedType.BStr)] string bstrStats);
        /// <summary>
        /// lIteration is the x position; both utility arrays are passed by reference as SAFEARRAYs
        /// of VT_R8 doubles.
        /// </summary>
        void SetGraphUtilities([In] int lIteration, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] ref double[] psadGraphUtils, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] ref double[] psadDisplayUtils);
        void PumpGraph();
        void PumpGraphUntilClose();
        void HideGraph();
        void ShowProgress([In, MarshalAs(UnmanagedType.BStr)] string bstrTitle);
        void RestoreProgressWaitCursor();
        void PumpProgress();
        void AddProgressMessage([In, MarshalAs(UnmanagedType.BStr)] string bstrText, [In] double dProgress);
        void HideProgress();
        void DisplayStats([In, MarshalAs(UnmanagedType.VariantBool)] bool vbDisplayStats);
        void DisplayGraph([In, MarshalAs(UnmanagedType.VariantBool)] bool vbDisplayGraph);
        void DisplayUtils([In, MarshalAs(UnmanagedType.VariantBool)] bool vbDisplayUtils);
        void SetCancelMsg([In, MarshalAs(UnmanagedType.BStr)] string bstrMsg);
        /// <summary>
        /// VariantBool maps the COM VARIANT_BOOL result, where -1 is true and 0 is false, to a .NET
        /// bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool PumpGraphCheckIsCanceled();
        /// <summary>
        /// The window handle travels as a 32-bit int, and this slot comes after every member shared
        /// with IUtilityGraph.
        /// </summary>
        void SetParentWindow([In] int hWnd);
    }
}
