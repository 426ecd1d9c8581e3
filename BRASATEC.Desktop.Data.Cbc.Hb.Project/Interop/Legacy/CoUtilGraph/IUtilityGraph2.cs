/*
 * COM interface declaration extending IUtilityGraph through IUnknown, adding a call that passes a
 * parent window handle as an int.
 */
using System;
using System.Runtime.InteropServices; // Use the [ComImport()] and [Guid()] attributes

namespace Interop.Legacy.CoUtilGraph
{
    #region Direct interop with graph4.dll
    [ComImport, Guid("CBC00C03-5205-11D1-A694-444553540000")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUtilityGraph2 : IUtilityGraph
    {
        void SetParentWindow([In] int hWnd);
    }
}
#endregion
