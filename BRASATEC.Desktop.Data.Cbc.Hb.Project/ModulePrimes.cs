/*
 * Holds three fixed integer tables as static read-only fields of an internal sealed class. Each
 * table has three rows of four values, indexed by row and then column.
 */
namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    internal sealed class ModulePrimes
    {
        public static readonly int[,] CBCHBProject_v5 =
        {
            {73303, 86453, 14281, 90191},
            {96989, 821, 20089, 97571},
            {73259, 16889, 40039, 6229}
        };

        public static readonly int[,] CBCBuild_v5 =
        {
            {1613, 1109, 1301, 5521},
            {8537, 4241, 3593, 6863},
            {4759, 6257, 5431, 2027}
        };

        public static readonly int[,] CBCHBEngine_v5 =
        {
            {79411, 83557, 85453, 64187},
            {32027, 78511, 12253, 79349},
            {67933, 91867, 92077, 60887}
        };
    }
}
