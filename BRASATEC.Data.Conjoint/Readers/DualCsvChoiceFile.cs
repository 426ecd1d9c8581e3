/*
 * Builds respondents from two files. The design file is read whole into memory once in the
 * constructor, keyed by version, while the response file is streamed one row per respondent. Each
 * response row names its version, and its answers are consumed left to right, task by task,
 * against that version's concepts. The none and response settings passed in must therefore match
 * how the file was written. The static BuildAttributeTable reads only the design file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Files.Readers.Cbc.DualCsv
{
    /// <summary>
    /// Reads a design CSV plus a response CSV. Design header: Version, Task, Concept, one column per
    /// attribute (level numbers from 1). Response header: Respondent, Version, then the answers of each
    /// task in design order: per task the chosen concept (1-based; 0 or concepts + 1 = none), for best/worst
    /// data then the worst, for a dual-response none then 1 = buy / 2 = none; per-concept data give one
    /// value per concept (one more for the none when it is on).
    /// </summary>
    public class DualCsvChoiceFile : ICbcRespondentReader
    {
        /// <summary>
        /// Maps each version to its tasks in file order; each task is an array of concepts, and
        /// each concept holds its level numbers.
        /// </summary>
        private readonly Dictionary<string, List<double[][]>> _design;
        private readonly int _attributes;
        private readonly CsvFileReader _responses;
        private readonly CbcChoiceTaskNoneOption _none;
        private readonly CbcChoiceTaskResponseType _response;

        public DualCsvChoiceFile(string designFile, string responseFile, CultureInfo culture, CbcChoiceTaskNoneOption none, CbcChoiceTaskResponseType response)
        {
            _design = ReadDesign(designFile, culture, out _attributes, out _);
            _responses = new CsvFileReader(responseFile, true, culture);
            _none = none;
            _response = response;
        }

        public CbcRespondent ReadNextRespondent()
        {
            string[] row;
            do
            {
                row = _responses.ReadRecord();
            }
            while (row != null && row.Length == 0);
            if (row == null)
            {
                return null;
            }
            var r = new CbcRespondent { ID = row[0] };
            if (!_design.TryGetValue(row[1], out var tasks))
            {
                throw new FormatException($"Respondent {r.ID}: design version '{row[1]}' is not in the design file.");
            }
            int k = 2;
            // Each call parses the next answer cell and advances k, so the calls below must follow
            // the column order of the row. A row with too few cells throws.
            Func<double> next = () => double.Parse(row[k++], NumberStyles.Float, _responses.Locale);
            bool noneConcept = _none != CbcChoiceTaskNoneOption.NoNone;
            foreach (var design in tasks)
            {
                // Any none option other than NoNone appends an all-zero concept after the designed
                // ones, so with 3 designed concepts the none is index 3.
                var task = new CbcRespondentTask { NumAttributes = _attributes, NoneConceptIndex = noneConcept ? design.Length : -1 };
                // Without a none, the design arrays themselves are handed out and shared by every
                // respondent of that version, so a change to one respondent's concepts shows in
                // all of them.
                task.Concepts = noneConcept ? design.Concat(new[] { new double[_attributes] }).ToArray() : design;
                if (_response == CbcChoiceTaskResponseType.PerConcept || _response == CbcChoiceTaskResponseType.PerContext)
                {
                    // There is one extra allocation only for NoneOn; with a dual-response none the
                    // count stays at the designed concepts.
                    task.Allocations = Enumerable.Range(0, design.Length + (_none == CbcChoiceTaskNoneOption.NoneOn ? 1 : 0)).Select(_ => next()).ToArray();
                }
                else
                {
                    int best = (int)next();
                    // With 3 concepts and a none, an answer of 0 or 4 both give index 3. Without a
                    // none, 0 gives -1.
                    task.Best = best == 0 ? task.NoneConceptIndex : best - 1;
                    if (_response == CbcChoiceTaskResponseType.BestWorst)
                    {
                        task.Worst = (int)next() - 1;
                    }
                    if (_none == CbcChoiceTaskNoneOption.DualResponseNone)
                    {
                        // Any value other than 2 counts as buy.
                        task.DualNone = next() == 2;
                    }
                }
                r.Tasks.Add(task);
            }
            return r;
        }

        /// <summary>Design by version: tasks in file order, each an array of concepts.</summary>
        internal static Dictionary<string, List<double[][]>> ReadDesign(string file, CultureInfo culture, out int attributes, out string[] labels)
        {
            var design = new Dictionary<string, List<double[][]>>();
            using (var reader = new CsvFileReader(file, true, culture))
            {
                labels = reader.ColumnLabels.Skip(3).ToArray();
                attributes = labels.Length;
                var rows = new List<string[]>();
                for (var row = reader.ReadRecord(); row != null; row = reader.ReadRecord())
                {
                    if (row.Length > 0)
                    {
                        rows.Add(row);
                    }
                }
                // Rows are grouped by version, then by the task column, in first-appearance order.
                // Every column after the third is a level, since the design file has no response
                // column.
                foreach (var version in rows.GroupBy(x => x[0]))
                {
                    design[version.Key] = version.GroupBy(x => x[1])
                        .Select(t => t.Select(x => x.Skip(3).Select(v => double.Parse(v, NumberStyles.Float, reader.Locale)).ToArray()).ToArray())
                        .ToList();
                }
            }
            return design;
        }

        /// <summary>Level counts (highest level), part-worth codings and attribute labels of the design file.</summary>
        public static void BuildAttributeTable(string designFile, CultureInfo culture, out int[] levelCounts, out AttributeCodingMethod[] codings, out string[] labels)
        {
            var design = ReadDesign(designFile, culture, out int attributes, out labels);
            var concepts = design.Values.SelectMany(v => v).SelectMany(t => t).ToList();
            // Each attribute's level count is its highest level number across every version; an
            // empty design gives 0.
            levelCounts = Enumerable.Range(0, attributes).Select(a => concepts.Count == 0 ? 0 : concepts.Max(c => (int)c[a])).ToArray();
            codings = levelCounts.Select(_ => AttributeCodingMethod.PartWorth).ToArray();
        }

        public void Dispose() => _responses.Dispose();
    }
}
