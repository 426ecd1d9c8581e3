using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Files.Readers.Cbc.DualCsv;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    /// <summary>Builds the task filter list ("Task n", random, included) from a data file.</summary>
    public static class BuildChoiceTaskList
    {
        /// <summary>As many tasks as the respondent with the most tasks has.</summary>
        public static IEnumerable<CbcChoiceTaskListItem> BuildTaskListFromLegacyChoice(string choFile)
        {
            int tasks = 0;
            LegacyChoiceFileReader.ForEach(choFile, (r, _) => tasks = System.Math.Max(tasks, r.TaskCount));
            return Tasks(tasks);
        }

        /// <summary>The task numbers of the file's second column, in the order they first appear.</summary>
        public static IEnumerable<CbcChoiceTaskListItem> BuildTaskListFromSingleCsv(string file, CultureInfo culture)
        {
            var labels = new List<string>();
            using (var reader = new CsvFileReader(file, true, culture))
            {
                for (var row = reader.ReadRecord(); row != null; row = reader.ReadRecord())
                {
                    if (row.Length > 1 && !labels.Contains(row[1]))
                    {
                        labels.Add(row[1]);
                    }
                }
            }
            return labels.Select(l => new CbcChoiceTaskListItem("Task " + l, CbcChoiceTaskType.Random, true)).ToList();
        }

        /// <summary>As many tasks as the design version with the most tasks has.</summary>
        public static CbcChoiceTaskListItem[] BuildTaskListFromDualCsv(string designFile, CultureInfo culture)
        {
            var design = DualCsvChoiceFile.ReadDesign(designFile, culture, out _, out _);
            return Tasks(design.Values.Select(v => v.Count).DefaultIfEmpty(0).Max()).ToArray();
        }

        private static List<CbcChoiceTaskListItem> Tasks(int count) =>
            Enumerable.Range(1, count).Select(t => new CbcChoiceTaskListItem("Task " + t, CbcChoiceTaskType.Random, true)).ToList();
    }
}
