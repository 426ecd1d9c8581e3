/*
 * Turns a single CSV choice file into respondents by reading rows one at a time. Each call
 * collects the consecutive rows that share a respondent ID, and the first row of the next
 * respondent is held back in _pending for the following call. A respondent's rows are grouped by
 * task, and each row becomes one concept. The answers of a task decide whether it is read as
 * best/worst or as an allocation. The static helpers open their own reader and scan the whole file
 * once to derive level counts, codings, the none option and the response type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Files.Readers.Cbc.SingleCsv
{
    /// <summary>
    /// Reads a single CSV choice file. Header: Respondent, Task, Concept, one column per attribute
    /// (its label), Response. One row per concept, a respondent's rows together; level numbers from 1
    /// (0 = not shown; a concept with every level 0 is the none). Response: 1 chosen (best), -1 worst,
    /// 0 not chosen; any other value, or several chosen concepts, makes the task an allocation.
    /// </summary>
    public class CsvChoiceFile : ICbcRespondentReader
    {
        private readonly CsvFileReader _reader;
        /// <summary>
        /// Lookahead row: the first row of the next respondent, read while finding where the
        /// current one ends. Without it that row would be lost between calls.
        /// </summary>
        private string[] _pending;

        public CsvChoiceFile(string file, CultureInfo culture)
        {
            _reader = new CsvFileReader(file, true, culture);
            Culture = _reader.Locale;
            // Attribute columns sit between the three leading columns and the trailing Response
            // column, so a 7-column header gives 3 attribute labels.
            AttributeLabels = _reader.ColumnLabels.Skip(3).Take(_reader.ColumnLabels.Length - 4).ToArray();
        }

        public CultureInfo Culture { get; }
        public string[] AttributeLabels { get; }

        public CbcRespondent ReadNextRespondent()
        {
            var row = _pending ?? Read();
            _pending = null;
            if (row == null)
            {
                return null;
            }
            var r = new CbcRespondent { ID = row[0] };
            var rows = new List<string[]>();
            // Only consecutive rows with the same ID join; if the ID shows up again later, it
            // starts a separate respondent.
            for (; row != null && row[0] == r.ID; row = Read())
            {
                rows.Add(row);
            }
            _pending = row;
            // GroupBy keeps tasks in the order their first row appears, and it joins the rows of
            // one task even when they are not adjacent.
            foreach (var taskRows in rows.GroupBy(x => x[1]))
            {
                var concepts = taskRows.Select(x => x.Skip(3).Take(AttributeLabels.Length).Select(Num).ToArray()).ToArray();
                var answers = taskRows.Select(x => Num(x[x.Length - 1])).ToArray();
                var task = new CbcRespondentTask { NumAttributes = AttributeLabels.Length, Concepts = concepts };
                // -1 when no concept has all levels 0.
                task.NoneConceptIndex = Array.FindIndex(concepts, c => c.All(v => v == 0));
                // For example, answers 0,1,0 make a choice task, while 1,1,0 or 0,2,1 make an
                // allocation.
                if (IsAllocation(answers))
                {
                    task.Allocations = answers;
                }
                else
                {
                    // IndexOf gives -1 when no concept has that answer; answers 1,-1,0 give Best 0
                    // and Worst 1.
                    task.Best = Array.IndexOf(answers, 1d);
                    task.Worst = Array.IndexOf(answers, -1d);
                }
                r.Tasks.Add(task);
            }
            return r;
        }

        private static bool IsAllocation(double[] answers) => answers.Any(v => v != 0 && v != 1 && v != -1) || answers.Count(v => v == 1) > 1;

        /// <summary>Level counts (highest level), codings and attribute labels from the file.</summary>
        public static void BuildAttributeTable(string file, CultureInfo culture, ref int[] levelCounts, ref AttributeCodingMethod[] codings, ref string[] labels)
        {
            using (var reader = new CsvChoiceFile(file, culture))
            {
                var levels = new int[reader.AttributeLabels.Length];
                for (var r = reader.ReadNextRespondent(); r != null; r = reader.ReadNextRespondent())
                {
                    foreach (var concept in r.Tasks.SelectMany(t => t.Concepts))
                    {
                        for (int a = 0; a < levels.Length; a++)
                        {
                            // The highest level number seen stands for the level count, so levels
                            // are taken to run from 1 with no gap. A none concept's zeros never
                            // raise it.
                            levels[a] = Math.Max(levels[a], (int)concept[a]);
                        }
                    }
                }
                levelCounts = levels;
                // A single-level attribute is a present/absent item (importance coding).
                codings = levels.Select(l => l == 1 ? AttributeCodingMethod.CodedOneAttributeThatIsImportance : AttributeCodingMethod.PartWorth).ToArray();
                labels = reader.AttributeLabels;
            }
        }

        /// <summary>None option and response type the data show.</summary>
        public static void Inspect(string file, CultureInfo culture, out CbcChoiceTaskNoneOption none, out CbcChoiceTaskResponseType response)
        {
            none = CbcChoiceTaskNoneOption.NoNone;
            response = CbcChoiceTaskResponseType.PerTask;
            using (var reader = new CsvChoiceFile(file, culture))
            {
                for (var r = reader.ReadNextRespondent(); r != null; r = reader.ReadNextRespondent())
                {
                    foreach (var t in r.Tasks)
                    {
                        // Any single task with a none concept sets NoneOn for the whole file.
                        none = t.NoneConceptIndex >= 0 ? CbcChoiceTaskNoneOption.NoneOn : none;
                        // Per-concept wins once any task has allocations and is never undone;
                        // best/worst is taken only while the type is still per task.
                        response = t.Allocations != null ? CbcChoiceTaskResponseType.PerConcept : t.Worst >= 0 && response == CbcChoiceTaskResponseType.PerTask ? CbcChoiceTaskResponseType.BestWorst : response;
                    }
                }
            }
        }

        private string[] Read()
        {
            string[] row;
            do
            {
                // Zero-length records are skipped, and null marks the end of the file.
                row = _reader.ReadRecord();
            }
            while (row != null && row.Length == 0);
            return row;
        }

        /// <summary>
        /// Numbers are parsed in the file's culture, so the decimal separator follows it; a
        /// non-numeric cell throws.
        /// </summary>
        private double Num(string s) => double.Parse(s, NumberStyles.Float, Culture);

        public void Dispose() => _reader.Dispose();
    }
}
