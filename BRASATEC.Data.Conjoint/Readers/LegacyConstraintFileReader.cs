using System;
using System.IO;
using System.Linq;
using BRASATEC.Analysis.Cbc.Constraints;

namespace BRASATEC.Files.Readers.Cbc
{
    /// <summary>
    /// Reads a legacy constraints (CON) file, plain text, one constraint a line, 1-based numbers:
    /// "level a l1 l2" (level l1 of attribute a preferred to level l2), "linear a &gt;" or "linear a &lt;"
    /// (sign of a's coefficient), "linear2 a1 &gt; a2" (a1's coefficient against a2's). Blank lines are skipped.
    /// </summary>
    public class LegacyConstraintFileReader
    {
        public LegacyConstraintFileReader(string file)
        {
            Constraints = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(Parse).ToArray();
        }

        public CbcConstraint[] Constraints { get; }

        private static CbcConstraint Parse(string line)
        {
            var f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int N(int i) => int.Parse(f[i]) - 1;
            CbcConstraintComparator C(int i) => f[i] == ">" ? CbcConstraintComparator.GreaterThan
                : f[i] == "<" ? CbcConstraintComparator.LessThan : throw new FormatException($"'{f[i]}' is not a comparator of the constraints file.");
            switch (f[0].ToLowerInvariant())
            {
                case "level": return new CbcConstraint(CbcConstraintType.Level, N(1), N(2), N(3), CbcConstraintComparator.GreaterThan, 0);
                case "linear": return new CbcConstraint(CbcConstraintType.Linear, N(1), 0, 0, C(2), 0);
                case "linear2": return new CbcConstraint(CbcConstraintType.Linear2, N(1), 0, 0, C(2), N(3));
                default: throw new FormatException($"'{line}' is not a constraint of the constraints file.");
            }
        }
    }
}
