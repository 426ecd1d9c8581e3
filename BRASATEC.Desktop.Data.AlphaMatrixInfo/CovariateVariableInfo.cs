using BRASATEC.Data.Abstractions;

namespace BRASATEC.Desktop.Data.AlphaMatrixInfo;

/// <summary>
/// A demographic variable offered as a covariate of the alpha matrix. A categorical
/// (discrete) one is coded into CategoryCount - 1 columns, any other into one.
/// </summary>
public class CovariateVariableInfo
{
    public CovariateVariableInfo()
    {
    }

    public CovariateVariableInfo(bool include, string label, VariableType type, int categoryCount)
    {
        Include = include;
        Label = label;
        Type = type;
        CategoryCount = categoryCount;
    }

    public bool Include { get; set; }

    public string Label { get; set; }

    public VariableType Type { get; set; }

    public int CategoryCount { get; set; }

    /// <summary>Number of design columns the covariate takes when included.</summary>
    public int CodedCount => Type == VariableType.Categorical ? CategoryCount - 1 : 1;

    public CovariateVariableInfo Clone()
    {
        return new CovariateVariableInfo(Include, Label, Type, CategoryCount);
    }
}
