/*
 * Defines a model as a dependent variable plus an ordered, index-addressed list of variable specs.
 * Each spec pairs an independent variable with an AttributeCodingMethod, and the model also
 * carries its constraints, its settings and a serialized form.
 */
namespace BRASATEC.Desktop.Data.HbReg.Project
{
    using BRASATEC.Analysis.Build.HbReg;
    using BRASATEC.Desktop.Data.HbReg.Core;
    using BRASATEC.Data.Conjoint.Attributes.Abstractions;

    public delegate void ModelEventHandler( IModel model );

    public interface IModel : IConstraintDataProvider, IBuildModelInfoProvider
    {
        int DependentVariable { get; set; }

        int VariableSpecCount { get; }
        bool AddVariableSpec(int iNumToAdd=1);
        bool AddVariableSpec(int iIndependentVariable, AttributeCodingMethod enumCoding);
        bool RemoveVariableSpec(int idx);
        bool RemoveEmptyVariableSpecs();
        bool SwapVariableSpec(int a, int b);
        /// <summary>
        /// Returns both halves of a spec through the ref parameters, while GetVariableSpecVariable
        /// and GetVariableSpecCoding each read one half.
        /// </summary>
        void GetVariableSpec(int idx, ref int iIndependentVariable, ref AttributeCodingMethod enumCoding);
        int GetVariableSpecVariable(int idx);
        AttributeCodingMethod GetVariableSpecCoding(int idx);
        bool SetVariableSpec(int idx, int iIndependentVariable, AttributeCodingMethod enumCoding);
        bool SetVariableSpecVariable(int idx, int iIndependentVariable);
        bool SetVariableSpecCoding(int idx, AttributeCodingMethod enumCoding);

        IConstraintInfo ConstraintInfo { get; }

        IHBProjectSettings Settings { get; }

        string SerializeModel();
    }
}
