using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Desktop.Legacy.Demographics;

namespace BRASATEC.Desktop.Data.RespondentFilterInfo
{
    /// <summary>
    /// Filters that keep a respondent in a build by comparing demographic values. Variables are
    /// 0-based demographic indices; all valid filters must pass.
    /// </summary>
    public interface IRespondentFilterInfo
    {
        bool Enabled { get; }
        int FilterCount { get; }
        bool IsFilterValid(int index);
        void GetRespondentFilter(int index, ref int variable, ref RespondentFilterComparator comparator, ref double value);
        void AddRespondentFilter(int variable, RespondentFilterComparator comparator, double value);
        void RemoveRespondentFilter(int index);
        bool IsQualified(double[] demographics);
        string GetFilterSummary(bool shouldAdjust, DemographicVariableInfoAdapter variables);
    }
}
