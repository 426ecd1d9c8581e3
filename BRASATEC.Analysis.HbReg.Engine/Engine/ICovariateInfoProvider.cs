using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;

namespace BRASATEC.Analysis.HbReg.Engine
{
    /// <summary>Offers the demographic variables that may serve as covariates of the upper-level model.</summary>
    public interface ICovariateInfoProvider
    {
        bool IsCovariateDataAvailable { get; }
        IEnumerable<CovariateVariableInfo> Covariates { get; }
        event EventHandler CovariateDataChanged;
    }
}
