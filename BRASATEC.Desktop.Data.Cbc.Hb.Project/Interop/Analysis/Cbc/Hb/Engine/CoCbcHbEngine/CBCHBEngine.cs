using System.Runtime.InteropServices;

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// Coclass interface of the engine (CLSID CBC00801-5205-11D1-A694-444553540000).
    /// </summary>
    [ComImport, Guid("CBC00802-5205-11D1-A694-444553540000")]
    public interface CBCHBEngine : ICBCHBEngine
    {
    }
}
