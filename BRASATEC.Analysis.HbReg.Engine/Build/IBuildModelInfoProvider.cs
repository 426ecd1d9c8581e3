using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;

namespace BRASATEC.Analysis.Build.HbReg
{
    /// <summary>What a build reads of a model: the dependent variable, the constant and the ordered variable specs.</summary>
    public interface IBuildModelInfoProvider : IConstraintDataProvider
    {
        int DependentVariable { get; }
        bool IncludeConstant { get; }
        int GetVariableSpecVariable(int idx);
        AttributeCodingMethod GetVariableSpecCoding(int idx);
    }
}
