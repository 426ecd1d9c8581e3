using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;

namespace BRASATEC.Analysis.HbReg.Engine
{
    /// <summary>The sampler settings and output choices of an HB regression run.</summary>
    public interface ISettings
    {
        int BurnInIterations { get; }
        int SavedDrawCount { get; }
        bool SaveRandomDraws { get; }
        int SkipDraws { get; }
        int SkipGraph { get; }
        int SkipPrinting { get; }
        /// <summary>Rows of integer weights c over the betas, each meaning c·beta &gt;= 0.</summary>
        int[][] Constraints { get; }
        int PriorDegreesOfFreedom { get; }
        double PriorVariance { get; }
        int RandomSeed { get; }
        GraphData GraphData { get; }
        bool CustomPriorCovarianceMatrix { get; }
        IPriorCovarianceMatrixInfo PriorCovarianceMatrixInfo { get; }
        bool CSV { get; }
        bool DRA { get; }
        bool STD { get; }
        bool PRC { get; }
        bool ALP { get; }
        bool COV { get; }
        bool LOG { get; }
    }
}
