using System.Collections.Generic;
using System.Globalization;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Files.Readers.Conjoint.LevelLabels
{
    /// <summary>
    /// Reads a level information file: CSV in the given culture, a header row, then rows of attribute
    /// number, level number (both 1-based), level label and level value.
    /// </summary>
    public class LevelLabelsFileReader
    {
        private readonly Dictionary<(int, int), (string Label, double Value)> _levels = new Dictionary<(int, int), (string, double)>();

        public LevelLabelsFileReader(string file, CultureInfo culture)
        {
            using (var reader = new CsvFileReader(file, true, culture))
            {
                for (var f = reader.ReadRecord(); f != null; f = reader.ReadRecord())
                {
                    if (f.Length >= 4)
                        _levels[(int.Parse(f[0], culture) - 1, int.Parse(f[1], culture) - 1)] =
                            (f[2].Length == 0 ? null : f[2], double.Parse(f[3], culture));
                }
            }
        }

        /// <summary>The label (null when blank) and value of a level (0-based); false when the file lacks it.</summary>
        public bool Query(int attribute, int level, ref string label, ref double value)
        {
            if (!_levels.TryGetValue((attribute, level), out var entry))
                return false;
            label = entry.Label;
            value = entry.Value;
            return true;
        }
    }
}
