using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BRASATEC.Files.Readers.Conjoint.LegacyVal
{
    /// <summary>
    /// Reads a level values (VAL) file, plain text: per attribute two lines, its label, then its level
    /// values separated by spaces (invariant culture). Blank lines between attributes are skipped.
    /// </summary>
    public class LegacyLevelValuesFileReader
    {
        public LegacyLevelValuesFileReader(string file)
        {
            var lines = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToArray();
            var labels = new List<string>();
            var values = new List<double[]>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                labels.Add(lines[i].Trim());
                values.Add(lines[i + 1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray());
            }
            AttributeLabels = labels.ToArray();
            LevelValues = values.ToArray();
        }

        public string[] AttributeLabels { get; }

        public double[][] LevelValues { get; }
    }
}
