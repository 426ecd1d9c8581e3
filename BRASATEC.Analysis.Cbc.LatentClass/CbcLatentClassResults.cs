/*
 * Holds the estimated solutions together with the respondent weights and IDs. Coded coefficients
 * are turned into per-level utilities through an expansion matrix, which is built once from the
 * attributes, coding and none flag. Solutions are looked up by their number of groups, and the
 * getters return new arrays. The report is built on first request and then cached.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Cbc.LatentClass
{
    /// <summary>The solutions of an estimation, kept in memory.</summary>
    public class CbcLatentClassResults : ICbcLatentClassResults
    {
        private readonly double[][] _expansion;
        private readonly string[] _ids;
        private string _report;

        internal CbcLatentClassResults(ICbcLatentClassSettings settings, VariableCodingMethod coding, bool hasNone, IList<CbcLatentClassRespondent> respondents,
            IList<CbcLatentClassSolution> solutions, double nullLogLikelihood, int constraints)
        {
            Settings = settings;
            Coding = coding;
            HasNone = hasNone;
            Solutions = solutions;
            NullLogLikelihood = nullLogLikelihood;
            Constraints = constraints;
            Weights = respondents.Select(r => r.Weight).ToArray();
            _ids = respondents.Select(r => r.ID).ToArray();
            _expansion = EffectsCodingHelpers.GetExpansionMatrix(settings.Attributes, coding, hasNone, false);
            // Built from the same attributes and none flag as the expansion; the report pairs
            // labels with expanded values by index.
            Labels = EffectsCodingHelpers.GetExpandedVariableLabels(settings.Attributes, hasNone, false).ToArray();
        }

        internal ICbcLatentClassSettings Settings { get; }
        internal VariableCodingMethod Coding { get; }
        internal bool HasNone { get; }
        internal IList<CbcLatentClassSolution> Solutions { get; }
        internal double NullLogLikelihood { get; }
        internal int Constraints { get; }
        internal double[] Weights { get; }
        internal string[] Labels { get; }

        public IEnumerable<int> SolutionGroupSizes => Solutions.Select(s => s.Groups);

        public int RespondentCount => _ids.Length;

        public string GetRespondentId(int index) => _ids[index];

        /// <summary>
        /// Throws if no solution has this group count; if several do, the first in the list is
        /// used.
        /// </summary>
        internal CbcLatentClassSolution Find(int groups) => Solutions.First(s => s.Groups == groups);

        internal double[] Expand(double[] coefficients) => _expansion.Select(row => CbcLatentClass.Dot(row, coefficients)).ToArray();

        public void GetSolution(int groups, out double[][] utilities, out double[][] effects, out double[] probabilities)
        {
            var solution = Find(groups);
            utilities = solution.Coefficients.Select(Expand).ToArray();
            // Copies the coded coefficients, so callers cannot change the stored solution.
            effects = solution.Coefficients.Select(b => b.ToArray()).ToArray();
            probabilities = solution.Shares.ToArray();
        }

        public ICbcLatentClassRespondentResults GetRespondentResults(int respondentIndex, int groups)
        {
            var solution = Find(groups);
            var p = solution.Posteriors[respondentIndex];
            var utilities = solution.Coefficients.Select(Expand).ToArray();
            // Group is the 1-based index of the highest posterior, and ties go to the lower group.
            // Utilities are the posterior-weighted group utilities, e.g. p = (0.25, 0.75) with
            // values 2 and 4 gives 3.5.
            return new CbcLatentClassRespondentResults
            {
                Probabilities = p.ToArray(),
                Group = System.Array.IndexOf(p, p.Max()) + 1,
                Utilities = Enumerable.Range(0, _expansion.Length).Select(j => utilities.Select((u, k) => p[k] * u[j]).Sum()).ToArray()
            };
        }

        /// <summary>
        /// Built once; later calls return the same string, timestamp included.
        /// </summary>
        public string Report => _report ?? (_report = CbcLatentClassReport.Create(this));
    }

    /// <summary>A respondent in one solution.</summary>
    public class CbcLatentClassRespondentResults : ICbcLatentClassRespondentResults
    {
        public IEnumerable<double> Utilities { get; set; }
        public double[] Probabilities { get; set; }
        public int Group { get; set; }
    }
}
