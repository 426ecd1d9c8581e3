using BRASATEC.Data.RespondentFilters.Abstractions;

namespace BRASATEC.Desktop.Data.RespondentFilterInfo
{
    /// <summary>One stored respondent filter: demographic variable (0-based), comparison, value.</summary>
    public class RespondentFilterItem
    {
        public int Variable { get; set; }
        public RespondentFilterComparator Comparator { get; set; }
        public double Value { get; set; }
    }
}
