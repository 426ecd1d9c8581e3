/*
 * Loads a custom ensemble file into a map from each case ID to that case's groups, one entry per
 * solution. GroupSolutions keeps the largest group seen in each solution column. The first record
 * fixes how many solutions every later record must have.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Reads a custom ensemble file: a header row, then per case its ID and its group (1 to k) in
    /// each solution. A solution's group count is the largest group number in its column.
    /// </summary>
    public class EnsembleFileReader
    {
        readonly Dictionary<string, int[]> _cases = new Dictionary<string, int[]>();

        public int[] GroupSolutions { get; }

        public EnsembleFileReader(string file, CultureInfo locale)
        {
            using (var reader = new CsvFileReader(file, true, locale))
            {
                for (var record = reader.ReadRecord(); record != null; record = reader.ReadRecord())
                {
                    var id = record[0].Trim();
                    var groups = new int[record.Length - 1];
                    for (int s = 0; s < groups.Length; s++)
                    {
                        // int.TryParse uses the current culture here, not locale. A blank or
                        // non-numeric cell, or a group of 0 or less, stops the read with an
                        // exception.
                        if (!int.TryParse(record[s + 1], out groups[s]) || groups[s] < 1)
                            throw new Exception(string.Format("In '{0}', case {1} has the group '{2}' where a number from 1 up is expected.", file, id, record[s + 1]));
                    }
                    if (_cases.Count > 0 && groups.Length != GroupSolutions.Length)
                        throw new Exception(string.Format("In '{0}', case {1} has {2} solutions where {3} were expected.", file, id, groups.Length, GroupSolutions.Length));
                    // A repeated case ID makes Dictionary.Add throw. Rows with groups 2,3 and then
                    // 1,4 leave GroupSolutions at 2 and 4.
                    _cases.Add(id, groups);
                    GroupSolutions = GroupSolutions ?? new int[groups.Length];
                    for (int s = 0; s < groups.Length; s++)
                        GroupSolutions[s] = Math.Max(GroupSolutions[s], groups[s]);
                }
            }
            if (_cases.Count == 0)
                throw new Exception(string.Format("The custom ensemble file '{0}' holds no cases.", file));
        }

        public int[] GetCase(string caseId)
        {
            // The lookup uses the trimmed ID with case-sensitive matching, and an unknown ID
            // throws KeyNotFoundException.
            return _cases[caseId];
        }
    }
}
