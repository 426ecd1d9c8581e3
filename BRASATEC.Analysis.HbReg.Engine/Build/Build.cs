/*
 * Turns the data file's respondents, one GetNextRespondent call at a time, into the X rows and Y
 * responses an estimation needs, and drops those that are filtered out or lack usable
 * demographics. Open must come first: it opens the data file and reads the demographic file once,
 * but only when filters or covariates are active. The static label, group and constraint builders
 * walk the same specs through Specs, Width, IsCategorical and Levels that Code uses, so their
 * columns line up with the coded rows. Dispose closes the data file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.Analysis.Build.HbReg
{
    /// <summary>
    /// Reads the data file's respondents as coded designs of one model: per included task with a
    /// response, a row of X (the constant, then each variable spec's columns) and the dependent
    /// variable as Y. A categorical variable coded Dummy takes a column per category but the first,
    /// Effects one per category but the last (which is coded -1 in all), DualCoded a linear column
    /// plus the effects columns; any other coding takes one column (the category's value once the
    /// variable has values, else the data value; Standard always the data value). Missing cells
    /// code as 0.
    /// </summary>
    public class Build : IDisposable
    {
        private IDataFile _file;
        private IDemographicData _demo;
        /// <summary>
        /// True only once Open has read the demographic file; while false, every respondent fails
        /// when filters or covariates are active.
        /// </summary>
        private bool _demoRead;
        private ITaskListInfo _tasks;
        /// <summary>
        /// Null unless filtering is enabled with at least one filter, so later checks only test for
        /// null.
        /// </summary>
        private IRespondentFilterInfo _filters;
        /// <summary>
        /// Null unless the alpha matrix is of the covariates type.
        /// </summary>
        private IAlphaMatrixInfo _alpha;
        private IVariableInfo _varinfo;
        private IBuildModelInfoProvider _model;

        public static Build Open(IData data, IDemographicData demo, ITaskListInfo tasks, IRespondentFilterInfo filters, IAlphaMatrixInfo alpha, IVariableInfo varinfo, IBuildModelInfoProvider model)
        {
            var build = new Build
            {
                _file = data.OpenDataFile(),
                _demo = demo,
                _tasks = tasks,
                _filters = filters != null && filters.Enabled && filters.FilterCount > 0 ? filters : null,
                _alpha = alpha != null && alpha.Type == AlphaMatrixType.Covariates ? alpha : null,
                _varinfo = varinfo,
                _model = model
            };
            // Demographics are read only when a respondent check needs them and the data exists;
            // otherwise _demoRead stays false.
            if ((build._filters != null || build._alpha != null) && demo != null && demo.IsDemographicDataAvailable)
            {
                demo.ReadDemographicFile(CancellationToken.None);
                build._demoRead = true;
            }
            return build;
        }

        /// <summary>A respondent without demographics is not qualified when filters or covariates need them.</summary>
        public BuildRespondentResult GetNextRespondent()
        {
            if (!_file.ReadNextRespondent(out Respondent resp))
                return new BuildRespondentResult(BuildRespondentResultStatus.EOF);

            double[] demographics = null;
            // The order matters: the lookup is skipped when the file was never read, and filters
            // are applied only to demographics that were found.
            if ((_filters != null || _alpha != null)
                && (!_demoRead || !_demo.GetRespondent(resp.RespondentID, out demographics) || (_filters != null && !_filters.IsQualified(demographics))))
                return new BuildRespondentResult(BuildRespondentResultStatus.NOTQUALIFIED);

            // Null without covariates; a NaN anywhere among the coded covariates drops the
            // respondent as not qualified.
            double[] covariates = _alpha?.CodeCovariates(demographics);
            if (covariates != null && covariates.Any(double.IsNaN))
                return new BuildRespondentResult(BuildRespondentResultStatus.NOTQUALIFIED);

            var x = new List<double[]>();
            var y = new List<double>();
            for (int t = 0; t < resp.Tasks.Length; t++)
            {
                double[] values = resp.Tasks[t].Variables;
                // Tasks the task list excludes are skipped, tasks beyond its count are always
                // kept, and a task whose dependent variable is missing gives no row. A respondent
                // can therefore come back OK with no rows.
                if ((t < _tasks.GetTaskCount() && !_tasks.GetIncludeTask(t)) || values[_model.DependentVariable] == DataFile.MissingValue)
                    continue;
                var row = new List<double>();
                // When used, the constant is column 0 of every row, matching the label and group
                // lists.
                if (_model.IncludeConstant)
                    row.Add(1.0);
                foreach (var spec in Specs(_model))
                    row.AddRange(Code(_varinfo, spec.Variable, spec.Coding, values[spec.Variable]));
                x.Add(row.ToArray());
                y.Add(values[_model.DependentVariable]);
            }
            return new BuildRespondentResult(BuildRespondentResultStatus.OK,
                new BuildRespondent { ID = resp.RespondentID, X = x.ToArray(), Y = y.ToArray(), Covariates = covariates });
        }

        public void Dispose()
        {
            _file?.Dispose();
            // Nulling the field makes a second Dispose do nothing.
            _file = null;
        }

        public static string[] CreateVariableLabelList(IVariableInfo varinfo, IBuildModelInfoProvider model)
        {
            var labels = new List<string>();
            if (model.IncludeConstant)
                labels.Add("Constant");
            foreach (var spec in Specs(model))
            {
                string label = varinfo.GetVariableLabel(spec.Variable);
                if (!IsCategorical(varinfo, spec.Variable, spec.Coding))
                {
                    labels.Add(label);
                    continue;
                }
                // A dual-coded variable's linear column precedes its category columns, as in Code.
                if (spec.Coding == AttributeCodingMethod.DualCoded)
                    labels.Add(label + " (linear)");
                foreach (int level in Levels(varinfo, spec.Variable, spec.Coding))
                    labels.Add(string.Format("{0}: {1}", label, varinfo.GetVariableCategoryLabel(spec.Variable, level)));
            }
            return labels.ToArray();
        }

        /// <summary>The column count of the constant and of each variable spec, in column order.</summary>
        public static int[] CreateVariableGroupList(IVariableInfo varinfo, IBuildModelInfoProvider model)
        {
            // Width includes the DualCoded linear column, so the groups follow the labels: a
            // constant plus an effects variable with 4 categories gives 1 and 3.
            var groups = Specs(model).Select(s => Width(varinfo, s.Variable, s.Coding)).Where(w => w > 0);
            return (model.IncludeConstant ? new[] { 1 }.Concat(groups) : groups).ToArray();
        }

        /// <summary>
        /// One row of integer weights c over the coded columns per constraint, meaning c·beta &gt;= 0:
        /// a part-worth constraint weighs two levels (an effects-coded last level is minus the
        /// others, a dummy-coded first level is 0); a linear-zero one the spec's first column; a
        /// two-linears one the first columns of both specs. Empty when constraints are off.
        /// </summary>
        public static int[][] CreateConstraintList(IVariableInfo varinfo, IBuildModelInfoProvider model, IConstraintInfo constraints)
        {
            var rows = new List<int[]>();
            if (!constraints.Enabled)
                return rows.ToArray();

            // Each spec's first column, keyed by spec ID; the columns follow the constant's column
            // when there is one.
            var starts = new Dictionary<string, int>();
            int col = 0;
            if (model.IncludeConstant)
                starts[Guid.Empty.ToString()] = col++;
            foreach (var spec in Specs(model))
            {
                starts[spec.ID] = col;
                col += Width(varinfo, spec.Variable, spec.Coding);
            }

            for (int i = 0; i < constraints.ConstraintCount; i++)
            {
                Constraint constraint = constraints.GetConstraint(i);
                // GreaterThan keeps the first category or variable at least as large as the
                // second; any other comparator flips the sign of the whole row.
                int sign = constraint.Comparator == ConstraintComparator.GreaterThan ? 1 : -1;
                var row = new int[col];
                // A constraint naming no spec in the model, or a part-worth constraint on a
                // variable that is not categorical, leaves the row all zeros, and the row is
                // dropped below.
                if (constraint is PartWorthConstraint pw && starts.TryGetValue(pw.Variable, out int start))
                {
                    int var = -1;
                    var coding = AttributeCodingMethod.Standard;
                    model.GetVariableSpec(pw.Variable, ref var, ref coding);
                    if (IsCategorical(varinfo, var, coding))
                    {
                        // Example with effects coding, 3 categories and GreaterThan on categories
                        // 0 and 2: the first call adds 1 to column 0. The second call is for the
                        // last category, so it adds 1 to columns 0 and 1, giving [2, 1], because
                        // the last level is minus the sum of the others.
                        AddLevel(row, start, varinfo.GetVariableCategoryCount(var), coding, pw.Category1, sign);
                        AddLevel(row, start, varinfo.GetVariableCategoryCount(var), coding, pw.Category2, -sign);
                    }
                }
                else if (constraint is LinearZeroConstraint lz && starts.TryGetValue(lz.Variable, out start))
                    row[start] += sign;
                else if (constraint is TwoLinearsConstraint tl && starts.TryGetValue(tl.Variable1, out start) && starts.TryGetValue(tl.Variable2, out int start2))
                {
                    row[start] += sign;
                    row[start2] -= sign;
                }
                if (row.Any(w => w != 0))
                    rows.Add(row);
            }
            return rows.ToArray();
        }

        /// <summary>Reads the build through to count the respondents an estimation would take (up to the licence limit) and their bytes.</summary>
        public static EstimateBuildSizeResult EstimateBuildSize(ILicenseManager licenseManager, IData data, IDemographicData demo, ITaskListInfo tasks, IRespondentFilterInfo filters, IAlphaMatrixInfo alpha, IVariableInfo varinfo, IBuildModelInfoProvider model)
        {
            int limit = licenseManager.GetLicenseLimit(ProductCode.HBReg, LicenseComponent.Respondent);
            var result = new EstimateBuildSizeResult { VariableCount = CreateVariableLabelList(varinfo, model).Length };
            using (var build = Open(data, demo, tasks, filters, alpha, varinfo, model))
            {
                // Stops at EOF or at the licence limit of built respondents; respondents that are
                // not qualified or have no task rows are not counted.
                for (var r = build.GetNextRespondent(); r.Status != BuildRespondentResultStatus.EOF && result.BuiltRespondentCount < limit; r = build.GetNextRespondent())
                {
                    if (r.Status != BuildRespondentResultStatus.OK || r.Respondent.X.Length == 0)
                        continue;
                    result.BuiltRespondentCount++;
                    // Per task row this counts the coded columns plus the response, and it adds
                    // the covariate row once per respondent: 10 rows, 5 columns and no covariates
                    // give 8 × 10 × 6 = 480 bytes. The long cast keeps the product from
                    // overflowing int.
                    result.BuildSize += sizeof(double) * ((long)r.Respondent.X.Length * (result.VariableCount + 1) + (r.Respondent.Covariates?.Length ?? 0));
                }
            }
            return result;
        }

        /// <summary>
        /// The specs a build uses, in column order; those with a negative variable index or coded
        /// Excluded are left out of rows, labels, groups and constraints alike.
        /// </summary>
        private static IEnumerable<(int Variable, AttributeCodingMethod Coding, string ID)> Specs(IBuildModelInfoProvider model)
        {
            for (int i = 0; i < model.VariableSpecCount; i++)
            {
                int var = model.GetVariableSpecVariable(i);
                var coding = model.GetVariableSpecCoding(i);
                if (var >= 0 && coding != AttributeCodingMethod.Excluded)
                    yield return (var, coding, model.GetVariableSpecID(i));
            }
        }

        private static bool IsCategorical(IVariableInfo varinfo, int var, AttributeCodingMethod coding)
        {
            // Only an independent variable with more than one category, coded Dummy, Effects or
            // DualCoded, gets category columns; anything else gets one column.
            return varinfo.GetVariableType(var) == HbRegVariableType.Independent && varinfo.GetVariableCategoryCount(var) > 1
                && (coding == AttributeCodingMethod.Dummy || coding == AttributeCodingMethod.Effects || coding == AttributeCodingMethod.DualCoded);
        }

        /// <summary>The 0-based categories that get a column: all but the first (Dummy) or all but the last.</summary>
        private static IEnumerable<int> Levels(IVariableInfo varinfo, int var, AttributeCodingMethod coding)
        {
            // k − 1 categories, starting at 1 for Dummy and at 0 otherwise: with 4 categories,
            // Dummy gives 1, 2, 3 and Effects gives 0, 1, 2.
            return Enumerable.Range(coding == AttributeCodingMethod.Dummy ? 1 : 0, varinfo.GetVariableCategoryCount(var) - 1);
        }

        private static int Width(IVariableInfo varinfo, int var, AttributeCodingMethod coding)
        {
            if (!IsCategorical(varinfo, var, coding))
                return 1;
            // k − 1 category columns, plus the linear one for DualCoded: 3 categories give 2
            // columns, or 3 when dual-coded.
            return varinfo.GetVariableCategoryCount(var) - 1 + (coding == AttributeCodingMethod.DualCoded ? 1 : 0);
        }

        private static IEnumerable<double> Code(IVariableInfo varinfo, int var, AttributeCodingMethod coding, double value)
        {
            bool missing = value == DataFile.MissingValue;
            if (!IsCategorical(varinfo, var, coding))
            {
                yield return missing ? 0.0 : coding == AttributeCodingMethod.Standard ? value : LinearValue(varinfo, var, value);
                yield break;
            }
            if (coding == AttributeCodingMethod.DualCoded)
                yield return missing ? 0.0 : LinearValue(varinfo, var, value);
            int k = varinfo.GetVariableCategoryCount(var);
            // Data values are 1-based categories; a missing value becomes -1, so it codes as all
            // zeros, as does any value outside 1..k.
            int category = missing ? -1 : (int)value - 1;
            foreach (int level in Levels(varinfo, var, coding))
            {
                if (category < 0 || category >= k)
                    yield return 0.0;
                else if (category == level)
                    yield return 1.0;
                else
                    yield return coding != AttributeCodingMethod.Dummy && category == k - 1 ? -1.0 : 0.0;
            }
        }

        /// <summary>
        /// The category's value replaces the data value only for an independent variable whose
        /// 1-based value is in range and which has some nonzero category value; otherwise the data
        /// value passes through.
        /// </summary>
        private static double LinearValue(IVariableInfo varinfo, int var, double value)
        {
            int category = (int)value - 1;
            if (varinfo.GetVariableType(var) == HbRegVariableType.Independent && category >= 0 && category < varinfo.GetVariableCategoryCount(var)
                && varinfo.GetVariableCategoryValues(var).Any(v => v != 0.0))
                return varinfo.GetVariableCategoryValue(var, category);
            return value;
        }

        private static void AddLevel(int[] row, int start, int k, AttributeCodingMethod coding, int level, int weight)
        {
            // A dual-coded variable's first column is the linear one, so its category columns
            // start one later.
            if (coding == AttributeCodingMethod.DualCoded)
                start++;
            if (coding == AttributeCodingMethod.Dummy)
            {
                // Dummy coding gives the first category no column, so that category adds nothing.
                if (level > 0)
                    row[start + level - 1] += weight;
            }
            else if (level < k - 1)
                row[start + level] += weight;
            else
                for (int j = 0; j < k - 1; j++)
                    row[start + j] -= weight;
        }
    }
}
