namespace BRASATEC.Desktop.Data.AlphaMatrixInfo;

/// <summary>
/// Describes how the alpha matrix for a file is set up. In ascending
/// order of complexity, the alpha matrix can contain default values
/// (0, so that there is no penalization), custom prior means and
/// variances, and covariates.
/// </summary>
public enum AlphaMatrixType
{
    /// <summary>
    /// Values are implicit, so CustomPrior is 1 and Covariates is 2; reordering members changes
    /// stored numbers.
    /// </summary>
    Default = 0, CustomPrior, Covariates,

    /// <summary>Names other folders use for the same values.</summary>
    Custom = CustomPrior, None = Default, DefineByCovariableSets = Covariates, ProvidePriorMeansAndVariances = CustomPrior
}
