using System.Globalization;
using System.IO;
using System.Linq;

namespace BRASATEC.Files.Writers.Conjoint.LegacyVal
{
    /// <summary>
    /// Writes a level values (VAL) file, plain text: per attribute two lines, its label, then its level
    /// values separated by spaces (invariant culture).
    /// </summary>
    public static class LegacyLevelValuesFileWriter
    {
        public static void Create(string file, string[] attributeLabels, double[][] levelValues)
        {
            File.WriteAllLines(file, attributeLabels.SelectMany((label, a) => new[]
            {
                label,
                string.Join(" ", levelValues[a].Select(v => v.ToString("R", CultureInfo.InvariantCulture)))
            }));
        }
    }
}
