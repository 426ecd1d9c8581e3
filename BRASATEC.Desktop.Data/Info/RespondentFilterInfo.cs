/*
 * Keeps a project's ordered list of respondent filters and an Enabled switch. Each filter holds a
 * 0-based demographic variable, a comparison and a value. Adding or removing a filter, or changing
 * Enabled, marks the info dirty; assigning Filters during XML loading does not. IsQualified,
 * GetFilterSummary and QueryErrors all judge filters with IsFilterValid: the first two skip
 * invalid filters, and QueryErrors reports them. IsQualified itself does not look at Enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Demographics;

namespace BRASATEC.Desktop.Data.RespondentFilterInfo
{
    /// <summary>The respondent filter list of a project, stored in its project file.</summary>
    public class RespondentFilterInfo : IRespondentFilterInfo, ISupportDirtyEvents, ISupportErrorQueries
    {
        private bool _enabled;
        private List<RespondentFilterItem> _filters = new List<RespondentFilterItem>();

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// The getter returns a copy and the setter copies its input, treating null as an empty
        /// list. Changes to either array therefore never reach the stored list.
        /// </summary>
        public RespondentFilterItem[] Filters
        {
            get { return _filters.ToArray(); }
            set { _filters = new List<RespondentFilterItem>(value ?? new RespondentFilterItem[0]); }
        }

        [XmlIgnore]
        public int FilterCount => _filters.Count;

        public bool IsFilterValid(int index)
        {
            var filter = _filters[index];
            // A filter is valid when its variable is zero or more, its comparator is a defined
            // enum member and its value is not NaN. For example, a filter with variable -1 or
            // value NaN is invalid.
            return filter.Variable >= 0 && Enum.IsDefined(typeof(RespondentFilterComparator), filter.Comparator) && !double.IsNaN(filter.Value);
        }

        public void GetRespondentFilter(int index, ref int variable, ref RespondentFilterComparator comparator, ref double value)
        {
            var filter = _filters[index];
            variable = filter.Variable;
            comparator = filter.Comparator;
            value = filter.Value;
        }

        public void AddRespondentFilter(int variable, RespondentFilterComparator comparator, double value)
        {
            _filters.Add(new RespondentFilterItem { Variable = variable, Comparator = comparator, Value = value });
            SetDirty();
        }

        public void RemoveRespondentFilter(int index)
        {
            _filters.RemoveAt(index);
            SetDirty();
        }

        /// <summary>True when the respondent's demographics pass every valid filter.</summary>
        public bool IsQualified(double[] demographics)
        {
            for (int i = 0; i < _filters.Count; i++)
            {
                // Invalid filters are skipped, and each valid filter's variable must be an index
                // into demographics. A NaN demographic value fails every comparison except
                // NotEqual, because NaN compares unequal to everything.
                if (IsFilterValid(i) && !Passes(demographics[_filters[i].Variable], _filters[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool Passes(double x, RespondentFilterItem filter)
        {
            switch (filter.Comparator)
            {
                case RespondentFilterComparator.Equal: return x == filter.Value;
                case RespondentFilterComparator.NotEqual: return x != filter.Value;
                case RespondentFilterComparator.GreaterThan: return x > filter.Value;
                case RespondentFilterComparator.LessThan: return x < filter.Value;
                case RespondentFilterComparator.GreaterThanOrEqual: return x >= filter.Value;
                // LessThanOrEqual is handled by the default branch. IsFilterValid keeps undefined
                // comparator values from reaching this method through IsQualified.
                default: return x <= filter.Value;
            }
        }

        private static string Symbol(RespondentFilterComparator comparator)
        {
            switch (comparator)
            {
                case RespondentFilterComparator.Equal: return "=";
                case RespondentFilterComparator.NotEqual: return "!=";
                case RespondentFilterComparator.GreaterThan: return ">";
                case RespondentFilterComparator.LessThan: return "<";
                case RespondentFilterComparator.GreaterThanOrEqual: return ">=";
                default: return "<=";
            }
        }

        /// <summary>
        /// Lists the valid filters, one a line, naming each variable by its label. A variable
        /// without a label is numbered from 1 with <paramref name="shouldAdjust"/>, else from 0.
        /// </summary>
        public string GetFilterSummary(bool shouldAdjust, DemographicVariableInfoAdapter variables)
        {
            var sb = new StringBuilder("Respondent filters:");
            // The summary reads "none" when filtering is off or when no filter is valid, even if
            // invalid filters exist.
            if (!Enabled || !Enumerable.Range(0, FilterCount).Any(IsFilterValid))
            {
                return sb.Append(" none").ToString();
            }
            for (int i = 0; i < FilterCount; i++)
            {
                if (IsFilterValid(i))
                {
                    var filter = _filters[i];
                    // The label comes from the adapter only when the variable index is below its
                    // count. A null adapter, or one without demographic data (count 0), always
                    // falls back to a number: variable 2 prints "Variable 3" with shouldAdjust and
                    // "Variable 2" without.
                    string label = variables != null && filter.Variable < variables.VariableCount ? variables.GetVariableLabel(filter.Variable) : "Variable " + (shouldAdjust ? filter.Variable + 1 : filter.Variable);
                    // AppendFormat formats the value with the current culture.
                    sb.AppendLine().AppendFormat("  {0} {1} {2}", label, Symbol(filter.Comparator), filter.Value);
                }
            }
            return sb.ToString();
        }

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> arguments = null)
        {
            var errors = new ErrorQueryResultList();
            // Nothing is reported while filtering is off. When it is on, an empty list gives a
            // warning, and each invalid filter gives an error numbered from 1.
            if (Enabled)
            {
                if (FilterCount == 0)
                {
                    errors.Add(ErrorQueryResultType.Warning, "Warning: Respondent filters are turned on, but no filter is defined.");
                }
                for (int i = 0; i < FilterCount; i++)
                {
                    if (!IsFilterValid(i))
                    {
                        errors.Add(ErrorQueryResultType.Error, string.Format("Error: Respondent filter {0} does not name a demographic variable and a comparison.", i + 1));
                    }
                }
            }
            return errors;
        }

        public event DirtyEventHandler DirtyChanged;

        [XmlIgnore]
        public bool IsDirty { get; private set; }

        public void SetDirty()
        {
            IsDirty = true;
            DirtyChanged?.Invoke(this, DirtyEventArgs.Dirty);
        }

        public void ClearDirty()
        {
            IsDirty = false;
            DirtyChanged?.Invoke(this, DirtyEventArgs.NotDirty);
        }
    }
}
