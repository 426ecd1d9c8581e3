// Stands in for the CBC/HB estimation engine COM server (CoCbcHbEngine): its copy of the unlock table.
namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// The engine's own copy of the program's ModulePrimes.CBCHBEngine_v5 table.
    /// </summary>
    internal static class ModulePrimes
    {
        internal static readonly int[,] CBCHBEngine_v5 =
        {
            {79411, 83557, 85453, 64187},
            {32027, 78511, 12253, 79349},
            {67933, 91867, 92077, 60887}
        };
    }
}
