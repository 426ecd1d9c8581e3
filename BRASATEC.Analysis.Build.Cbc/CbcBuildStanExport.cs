/*
 * Gathers each respondent's coded choice sets from the design coder in memory and writes them all
 * at once as one JSON data file for Stan. AddRespondent may be called any number of times before
 * WriteLayoutVersion1. The writer flattens the sets in the order the respondents were added,
 * numbers those respondents from 1 in that order, and lays every concept row out contiguously, so
 * each set is addressed by a 1-based start and end row. The prior covariance is written as given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
    /// <summary>
    /// Collects coded respondents and writes them as Stan data (JSON, layout 1): R respondents,
    /// K parameters, S choice sets, N concept rows; per set resp, start, end (1-based) and weight;
    /// per row X (K values) and Y; prior_df and prior_cov (K x K).
    /// </summary>
    public class CbcBuildStanExport
    {
        private readonly string _file;
        private readonly CbcDesignCoder _coder;
        private readonly int _priorDf;
        private readonly double[][] _priorCov;
        /// <summary>
        /// One entry per accepted respondent, each holding that respondent's coded sets; skipped
        /// respondents are never added, so R and the resp numbers count only accepted ones.
        /// </summary>
        private readonly List<List<CbcCodedTask>> _respondents = new List<List<CbcCodedTask>>();

        public CbcBuildStanExport(string jsonFile, IAttributeModel model, ICbcChoiceTaskListItemList tasks, CbcChoiceTaskNoneOption none, VariableCodingMethod coding,
            CbcChoiceTaskResponseType response, int priorDegreesOfFreedom, double[][] priorCovariance, CbcBuildRespondentOptions options)
        {
            _file = jsonFile;
            _coder = new CbcDesignCoder(model, none, coding, tasks, response, options);
            _priorDf = priorDegreesOfFreedom;
            _priorCov = priorCovariance;
        }

        /// <summary>Error for a level out of range; Warning (respondent skipped) when no task is usable.</summary>
        public OperationResult AddRespondent(CbcRespondent respondent)
        {
            try
            {
                var sets = _coder.Code(respondent);
                if (sets.Count == 0)
                {
                    return new OperationResult(OperationResultStatus.Warning, $"**Respondent '{respondent.ID}' has no tasks to estimate and was skipped.");
                }
                _respondents.Add(sets);
                return new OperationResult();
            }
            catch (InvalidOperationException e)
            {
                return new OperationResult(OperationResultStatus.Error, e.Message);
            }
        }

        public void WriteLayoutVersion1()
        {
            // Pairs every set with its respondent's 1-based position among the stored respondents;
            // two respondents holding 3 and 2 sets give resp [1, 1, 1, 2, 2].
            var sets = _respondents.SelectMany((r, i) => r.Select(s => new { Respondent = i + 1, Set = s })).ToList();
            var rows = sets.SelectMany(s => s.Set.X.Zip(s.Set.Y, (x, y) => new { X = x, Y = y })).ToList();
            var start = new List<int>();
            // Rows are numbered from 1, as Stan indexes; a set of 3 concepts that starts at row 4
            // covers rows 4 to 6, which end computes as start + length - 1.
            int next = 1;
            foreach (var s in sets)
            {
                start.Add(next);
                next += s.Set.X.Length;
            }
            var json = new StringBuilder("{\n");
            json.AppendFormat("  \"layout\": 1,\n  \"R\": {0},\n  \"K\": {1},\n  \"S\": {2},\n  \"N\": {3},\n", _respondents.Count, _coder.ParameterCount, sets.Count, rows.Count);
            json.AppendFormat("  \"resp\": {0},\n", Array(sets.Select(s => (double)s.Respondent)));
            json.AppendFormat("  \"start\": {0},\n", Array(start.Select(s => (double)s)));
            json.AppendFormat("  \"end\": {0},\n", Array(sets.Select((s, i) => (double)(start[i] + s.Set.X.Length - 1))));
            json.AppendFormat("  \"weight\": {0},\n", Array(sets.Select(s => s.Set.Weight)));
            json.AppendFormat("  \"X\": [{0}],\n", string.Join(",\n    ", rows.Select(r => Array(r.X))));
            json.AppendFormat("  \"Y\": {0},\n", Array(rows.Select(r => r.Y)));
            json.AppendFormat("  \"prior_df\": {0},\n", _priorDf);
            // A null prior covariance is written as an empty prior_cov array.
            json.AppendFormat("  \"prior_cov\": [{0}]\n}}\n", string.Join(",\n    ", (_priorCov ?? new double[0][]).Select(Array)));
            File.WriteAllText(_file, json.ToString());
        }

        /// <summary>
        /// The round-trip format with the invariant culture keeps full double precision and a dot
        /// decimal separator, whatever the machine's culture.
        /// </summary>
        private static string Array(IEnumerable<double> values) => "[" + string.Join(", ", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture))) + "]";
    }
}
