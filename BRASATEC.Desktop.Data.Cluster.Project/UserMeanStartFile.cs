/*
 * Loads user-supplied starting group means from a CSV file into a lookup keyed by group count. The
 * constructor validates every record, then converts the records, then groups rows by their first
 * column and orders each group's mean vectors by the second column. Any exception raised while
 * reading is rethrown with a general prefix and the original message. AvailableGroups lists the
 * group counts found, and GetGroupMeans returns the mean vectors for one count.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    class UserMeanStartFile
    {
        /// <summary>
        /// Maps a group count to one mean vector per group, in ascending group order; rows with the
        /// same group number are all kept.
        /// </summary>
        readonly Dictionary<int, double[][]> _userDefinedMeans = new Dictionary<int, double[][]>();
        public UserMeanStartFile(string fileName, CultureInfo locale)
        {
            try
            {
                using (var reader = new CsvFileReader(fileName, true, locale))
                {
                    var csvRecords = new List<string[]>();

                    // Error messages number the first record read as row 2 and count up from
                    // there.
                    int lineCount = 2;
                    for (var record = reader.ReadRecord(); record != null; record = reader.ReadRecord())
                    {
                        if (!record[0].IsIntegerGreaterThanZero())
                        {
                            throw new Exception($"On row {lineCount}, the first column (group count) contains a non-numeric value {record[0]}.");
                        }
                        if (!record[1].IsIntegerGreaterThanZero())
                        {
                            throw new Exception($"On row {lineCount}, the second column (group) contains a non-numeric value {record[1]}.");
                        }
                        // Every column after the first two must be a number in the given locale; a
                        // row may hold any number of such columns.
                        if (record.Skip(2).Any(x => !x.IsNumber(locale, false)))
                        {
                            throw new Exception($"On row {lineCount}, the means contain a non-numeric value.");
                        }

                        csvRecords.Add(record);
                        lineCount += 1;
                    }

                    var data = new List<(int groupCount, int group, double[] variables)>();
                    foreach (var record in csvRecords)
                    {
                        var groupCount = Convert.ToInt32(record[0]);
                        var group = Convert.ToInt32(record[1]);
                        var variables = record.Skip(2).Select(x => Convert.ToDouble(x, locale)).ToArray();
                        data.Add((groupCount, group, variables));
                    }

                    foreach (var groupMeans in data.GroupBy(r => r.groupCount))
                    {
                        // Example: rows (3,2,…) and (3,1,…) give key 3 the vectors for group 1,
                        // then group 2.
                        _userDefinedMeans[groupMeans.Key] = groupMeans.OrderBy(x => x.group).Select(x => x.variables).ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An error occurred reading the user-defined means file. Please check the file.\n\n" + ex.Message);

            }
        }

        public IEnumerable<int> AvailableGroups
        {
            get { return _userDefinedMeans.Keys; }
        }

        public double[][] GetGroupMeans(int groupCount)
        {
            double[][] res;
            if (_userDefinedMeans.TryGetValue(groupCount, out res))
                return res;

            // Throws when no row had this group count, for example asking for 4 when the file held
            // only counts 2 and 3.
            throw new Exception(String.Format("The means for {0} groups could not be found in the user-defined means file.", groupCount));
        }
    }
}
