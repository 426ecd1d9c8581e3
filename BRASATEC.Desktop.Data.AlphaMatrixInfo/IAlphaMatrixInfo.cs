using System.Collections.Generic;
using BRASATEC.Data.Abstractions;

namespace BRASATEC.Desktop.Data.AlphaMatrixInfo;

/// <summary>The alpha matrix set-up of an HB estimation: default, custom prior or covariates.</summary>
public interface IAlphaMatrixInfo
{
    AlphaMatrixType Type { get; set; }

    AlphaMatrixType DefaultType { get; }

    IEnumerable<CovariateVariableInfo> CovariateInfo { get; set; }

    double[] CustomPriorAlphaMeans { get; set; }

    double[,] CustomPriorAlphaVariances { get; set; }

    int NumCovariates { get; }

    int NumIncludedCovariates { get; }

    /// <summary>Design columns of the included covariates, the intercept counted.</summary>
    int NumCodedCovariates { get; }

    /// <summary>Turns a respondent's demographics (one per covariate) into the coded covariate row.</summary>
    double[] CodeCovariates(double[] values);

    void SetCovariate(int index, bool include, string label, VariableType type, int categoryCount);
}
