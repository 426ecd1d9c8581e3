/*
 * Declares the settings contract a model exposes through IModel.Settings. Each editable value is
 * paired with a read-only default member: a SettingDefaults for numbers and a single bool for
 * flags. The two matrices are exposed read-only through their interfaces.
 */
namespace BRASATEC.Desktop.Data.HbReg.Project
{
    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Data.AlphaMatrixInfo;
    using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;

    public interface IHBProjectSettings
    {
        int BurnInIterations { get; set; }
        SettingDefaults<int> BurnInIterationsDefaults { get; }
        int SavedDrawDount { get; set; }
        SettingDefaults<int> SavedDrawCountDefaults { get; }
        bool SaveRandomDraws { get; set; }
        bool SaveRandomDrawsDefault { get; }
        int SkipDraws { get; set; }
        SettingDefaults<int> SkipDrawsDefaults { get; }
        int SkipGraph { get; set; }
        SettingDefaults<int> SkipGraphDefaults { get; }
        int SkipLog { get; set; }
        SettingDefaults<int> SkipLogDefaults { get; }
        bool IncludeConstant { get; set; }
        bool IncludeConstantDefault { get; }
        double TargetAcceptance { get; set; }
        SettingDefaults<double> TargetAcceptanceDefaults { get; }
        int RandomSeed { get; set; }
        SettingDefaults<int> RandomSeedDefaults { get; }
        /// <summary>
        /// A read-only reference: the matrix is edited through the returned object, and this
        /// interface cannot replace it.
        /// </summary>
        IAlphaMatrixInfo AlphaMatrixInfo { get; }
        int PriorDegreesOfFreedom { get; set; }
        SettingDefaults<int> PriorDegreesOfFreedomDefaults { get; }
        double PriorVariance { get; set; }
        SettingDefaults<double> PriorVarianceDefaults { get; }
        /// <summary>
        /// In HBProjectSettings this flag lives in the prior covariance matrix's Enabled property,
        /// and its default is a constant false.
        /// </summary>
        bool UsePriorCovarianceMatrix { get; set; }
        bool UsePriorCovarianceMatrixDefault { get; }
        IPriorCovarianceMatrixInfo PriorCovarianceMatrixInfo { get; }
    }
}
