/*
 * Classifies variables as categorical or continuous independent, or dependent, each carrying a
 * Description label.
 */
using System.ComponentModel;

namespace BRASATEC.Desktop.Data.HbReg.Core;

public enum VariableType
{
    [Description("Independent (Categorical)")]
    Independent,

    [Description("Independent (Continuous)")]
    IndependentContinuous,

    [Description("Dependent")]
    Dependent
}
