using System.Collections.Generic;
using BRASATEC.Analysis.Build.HbReg;

namespace BRASATEC.Analysis.HbReg.Engine
{
    /// <summary>The built respondents and the coded columns an HB regression estimates.</summary>
    public interface IDataProvider
    {
        int VariableCount { get; }
        IEnumerable<string> VariableLabels { get; }
        bool UseCovariates { get; }
        IEnumerable<string> CovariateLabels { get; }
        int RespondentCount { get; }
        BuildRespondent GetRespondent(int idx);
    }
}
