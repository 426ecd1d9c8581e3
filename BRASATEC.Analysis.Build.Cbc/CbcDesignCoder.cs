/*
 * Turns a respondent's raw tasks into numeric design rows and answer vectors for estimation. The
 * constructor fixes whether a none column exists and builds the column labels once, and
 * CodeConcept produces rows whose columns match those labels one for one. Code walks a
 * respondent's tasks, codes every concept, and splits each task into coded sets: an allocation
 * set, or a best choice, a worst choice with a negated design and a dual-response none follow-up,
 * depending on the answers, the response type and the build options. An out-of-range level
 * surfaces as an InvalidOperationException that names the respondent and the task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
    /// <summary>A choice set as estimation sees it: coded concepts, answers and weight.</summary>
    public class CbcCodedTask
    {
        /// <summary>0 choice (best), 1 worst (design negated), 2 dual-response none follow-up, 3 allocation.</summary>
        public byte Kind { get; set; }
        /// <summary>
        /// Zero-based task index the set came from; a best set, a worst set and a follow-up set can
        /// share it.
        /// </summary>
        public int SourceTask { get; set; }
        public double Weight { get; set; } = 1;
        public double[][] X { get; set; }
        public double[] Y { get; set; }
    }

    /// <summary>
    /// Codes respondents' tasks into design rows: main effects in attribute order, then interactions
    /// (products of both attributes' columns), then the none column when the none is estimated.
    /// Part-worth levels 1..k-1 get indicator columns; level k is all -1 (effects) or all 0 (dummy);
    /// level 0 (not shown) is all 0. Linear attributes take the level value less the mean level value.
    /// </summary>
    public class CbcDesignCoder
    {
        private readonly IAttributeModel _model;
        private readonly VariableCodingMethod _coding;
        private readonly CbcChoiceTaskNoneOption _none;
        private readonly CbcChoiceTaskResponseType _response;
        private readonly ICbcChoiceTaskListItemList _tasks;
        private readonly CbcBuildRespondentOptions _options;

        public CbcDesignCoder(IAttributeModel model, CbcChoiceTaskNoneOption none, VariableCodingMethod coding, ICbcChoiceTaskListItemList tasks, CbcChoiceTaskResponseType response, CbcBuildRespondentOptions options)
        {
            _model = model;
            _none = none;
            _coding = coding;
            _tasks = tasks;
            _response = response;
            _options = options;
            // The none column exists only when the design has a none and RemoveNoneTask is not
            // set.
            HasNone = none != CbcChoiceTaskNoneOption.NoNone && !options.HasFlag(CbcBuildRespondentOptions.RemoveNoneTask);
            Labels = BuildLabels();
        }

        public bool HasNone { get; }
        public string[] Labels { get; }
        public int ParameterCount => Labels.Length;

        /// <summary>
        /// Labels one attribute's columns by its coding method: effects drop the last level, dummy
        /// drops the first, NoneIncluded keeps all, Exclude gives none, and any other method gets a
        /// single column named after the attribute. An effects attribute with 3 levels yields
        /// labels for levels 1 and 2.
        /// </summary>
        private List<string> ColumnLabels(int a)
        {
            var attribute = _model[a];
            var names = Enumerable.Range(0, attribute.Count).Select(l => $"{attribute.Label}: {attribute[l].Label}").ToList();
            switch (_model.AttributeCodingMethods[a])
            {
                case AttributeCodingMethod.Exclude: return new List<string>();
                case AttributeCodingMethod.Effects: return names.Take(attribute.Count - 1).ToList();
                case AttributeCodingMethod.Dummy: return names.Skip(1).ToList();
                case AttributeCodingMethod.NoneIncluded: return names;
                default: return new List<string> { attribute.Label };
            }
        }

        private string[] BuildLabels()
        {
            var labels = Enumerable.Range(0, _model.Count).SelectMany(ColumnLabels).ToList();
            foreach (var i in _model.Interactions)
            {
                // Interaction labels are the cross product of both attributes' labels with the
                // first attribute outer, the same order as the products in CodeConcept; attributes
                // with 2 and 3 columns give 6 labels.
                labels.AddRange(ColumnLabels(i.Attribute1).SelectMany(l1 => ColumnLabels(i.Attribute2).Select(l2 => l1 + " x " + l2)));
            }
            if (HasNone)
            {
                labels.Add("None");
            }
            return labels.ToArray();
        }

        /// <summary>Coded columns of one attribute at concept value <paramref name="x"/>.</summary>
        private double[] Columns(int a, double x)
        {
            var attribute = _model[a];
            var columns = new double[_model.GetAttributeColumnCount(a)];
            int level = (int)x;
            var method = _model.AttributeCodingMethods[a];
            bool categorical = method == AttributeCodingMethod.Effects || method == AttributeCodingMethod.Dummy || method == AttributeCodingMethod.NoneIncluded;
            if (x == 0 || columns.Length == 0)
            {
                return columns;
            }
            if (categorical && (level < 1 || level > attribute.Count))
            {
                throw new ArgumentOutOfRangeException(nameof(x), $"level {x} of attribute {a + 1} is out of range");
            }
            switch (method)
            {
                // For effects coding, a level below the last sets its own column; the last level
                // sets every column to -1, but stays all zero under overall dummy coding. With 4
                // levels, level 4 gives [-1, -1, -1].
                case AttributeCodingMethod.Effects:
                    if (level < attribute.Count)
                        columns[level - 1] = 1;
                    else if (_coding != VariableCodingMethod.Dummy)
                        for (int j = 0; j < columns.Length; j++)
                            columns[j] = -1;
                    break;
                case AttributeCodingMethod.Dummy:
                    // Level 1 is the reference and stays all zero; level 3 sets the column at
                    // index 1.
                    if (level > 1)
                        columns[level - 2] = 1;
                    break;
                case AttributeCodingMethod.NoneIncluded:
                    columns[level - 1] = 1;
                    break;
                // A whole number in 1..Count is taken as a level and replaced by that level's
                // value; any other x is used as it stands. Linear coding then subtracts the mean
                // level value: levels valued 10, 20 and 30 with level 3 give 30 - 20 = 10.
                default:
                    bool isLevel = x == level && level >= 1 && level <= attribute.Count;
                    double value = isLevel ? attribute[level - 1].Value : x;
                    columns[0] = method == AttributeCodingMethod.Linear && attribute.Count > 0 ? value - attribute.Levels.Average(l => l.Value) : value;
                    break;
            }
            return columns;
        }

        /// <summary>The design row of a concept (<paramref name="isNone"/>: zeros and the none column).</summary>
        public double[] CodeConcept(double[] concept, bool isNone)
        {
            var row = new List<double>(ParameterCount);
            if (isNone)
            {
                // All zeros with a 1 in the final column; CodeConcept is called with isNone only
                // when HasNone, so that column is the none.
                row.AddRange(new double[ParameterCount - 1]);
                row.Add(1);
                return row.ToArray();
            }
            // Each attribute's columns are computed once and reused, so every interaction column
            // is the product of one column from each attribute.
            var main = Enumerable.Range(0, _model.Count).Select(a => Columns(a, concept[a])).ToArray();
            row.AddRange(main.SelectMany(c => c));
            foreach (var i in _model.Interactions)
            {
                row.AddRange(main[i.Attribute1].SelectMany(v1 => main[i.Attribute2].Select(v2 => v1 * v2)));
            }
            if (HasNone)
            {
                row.Add(0);
            }
            return row.ToArray();
        }

        /// <summary>Codes the included tasks of a respondent; throws when a level is out of range.</summary>
        public List<CbcCodedTask> Code(CbcRespondent respondent)
        {
            var sets = new List<CbcCodedTask>();
            for (int t = 0; t < respondent.TaskCount; t++)
            {
                // Tasks beyond the task list are always coded; only listed tasks marked as
                // excluded are skipped.
                if (t < _tasks.Count && !_tasks[t].IncludeTask)
                {
                    continue;
                }
                var task = respondent.Tasks[t];
                int none = task.NoneConceptIndex;
                double[][] rows;
                try
                {
                    rows = Enumerable.Range(0, task.NumConcepts).Select(c => CodeConcept(task.Concepts[c], c == none && HasNone)).ToArray();
                }
                catch (ArgumentOutOfRangeException e)
                {
                    // Only the first line of the range error is kept, because
                    // ArgumentOutOfRangeException appends the parameter name on a new line.
                    throw new InvalidOperationException($"**Respondent '{respondent.ID}' task {t + 1}: {e.Message.Split('\r', '\n')[0]}.");
                }
                // The none concept joins a choice set only when it is estimated and NoneOn; under
                // dual-response none it appears only in the follow-up set.
                Func<int, bool> usable = c => c != none || (HasNone && _none == CbcChoiceTaskNoneOption.NoneOn);
                if (task.Allocations != null)
                {
                    // Only concepts that have both a row and an allocation and are usable count,
                    // and shares are divided by their total: allocations 3, 1 and 0 become 0.75,
                    // 0.25 and 0. A zero total adds no set, and an allocation task never yields
                    // choice sets.
                    var concepts = Enumerable.Range(0, Math.Min(task.Allocations.Length, rows.Length)).Where(usable).ToArray();
                    double total = concepts.Sum(c => task.Allocations[c]);
                    if (total > 0)
                        sets.Add(new CbcCodedTask { Kind = 3, SourceTask = t, X = concepts.Select(c => rows[c]).ToArray(), Y = concepts.Select(c => task.Allocations[c] / total).ToArray() });
                    continue;
                }
                // A task with no best answer, or whose best is an unusable none, is dropped; under
                // RemoveNoneTask this drops every task where the none was chosen.
                if (task.Best < 0 || (task.Best == none && !usable(none)))
                {
                    continue;
                }
                var options = _options;
                bool bestWorst = _response == CbcChoiceTaskResponseType.BestWorst && task.Worst >= 0;
                bool worstOnly = options.HasFlag(CbcBuildRespondentOptions.MultiplyWorstBy2) || options.HasFlag(CbcBuildRespondentOptions.OnlyWorstResponses);
                bool bestOnly = options.HasFlag(CbcBuildRespondentOptions.MultiplyBestBy2) || options.HasFlag(CbcBuildRespondentOptions.OnlyBestResponses);
                // The best set is written unless the task is best-worst and a worst-only option is
                // set; its weight of 2 applies only when a worst answer exists too.
                if (!bestWorst || !worstOnly)
                {
                    sets.Add(Choice(0, t, rows, Enumerable.Range(0, rows.Length).Where(usable).ToArray(), task.Best, 1, bestWorst && options.HasFlag(CbcBuildRespondentOptions.MultiplyBestBy2) ? 2 : 1));
                }
                if (bestWorst && !bestOnly)
                {
                    // The worst set leaves out the none and the best concept and negates the
                    // design: concepts 0 to 3 with none 3 and best 1 leave concepts 0 and 2.
                    var rest = Enumerable.Range(0, rows.Length).Where(c => c != none && c != task.Best).ToArray();
                    sets.Add(Choice(1, t, rows, rest, task.Worst, -1, options.HasFlag(CbcBuildRespondentOptions.MultiplyWorstBy2) ? 2 : 1));
                }
                // The follow-up pairs the best concept with the none, marking the none chosen when
                // the task's DualNone flag is set and the best concept otherwise.
                if (_none == CbcChoiceTaskNoneOption.DualResponseNone && HasNone && none >= 0)
                {
                    sets.Add(Choice(2, t, rows, new[] { task.Best, none }, task.DualNone ? none : task.Best, 1, 1));
                }
            }
            return sets;
        }

        /// <summary>
        /// Copies the listed rows multiplied by sign, so -1 negates them; Y is 1 for the chosen
        /// concept and 0 for the rest, and all zero if the chosen one is not listed.
        /// </summary>
        private static CbcCodedTask Choice(byte kind, int t, double[][] rows, int[] concepts, int chosen, double sign, double weight) => new CbcCodedTask
        {
            Kind = kind,
            SourceTask = t,
            Weight = weight,
            X = concepts.Select(c => rows[c].Select(v => v * sign).ToArray()).ToArray(),
            Y = concepts.Select(c => c == chosen ? 1.0 : 0.0).ToArray()
        };
    }
}
