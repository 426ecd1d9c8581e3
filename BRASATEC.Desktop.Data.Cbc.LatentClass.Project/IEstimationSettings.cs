/*
 * Declares the latent class estimation settings as read-write properties, each paired with a
 * method that reports its default. Numeric settings hand back a default, minimum and maximum
 * through three ref arguments, while the flags and the best-worst task type return their default
 * directly.
 */
using BRASATEC.Analysis.Build.Cbc.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public interface IEstimationSettings
    {
        int MinGroups { get; set; }
        /// <summary>
        /// The caller passes variables that the implementation fills with the default and the
        /// allowed range. Nothing in this contract makes the MinGroups setter respect that range.
        /// </summary>
        void GetMinGroupsDefault(ref int iDefault, ref int iMin, ref int iMax);
        int MaxGroups { get; set; }
        void GetMaxGroupsDefault(ref int iDefault, ref int iMin, ref int iMax);
        int NumReplications { get; set; }
        void GetNumReplicationsDefault(ref int iDefault, ref int iMin, ref int iMax);
        int MaxIterations { get; set; }
        void GetMaxIterationsDefault(ref int iDefault, ref int iMin, ref int iMax);
        double ConvergenceLimit { get; set; }
        void GetConvergenceLimitDefault(ref double dDefault, ref double dMin, ref double dMax);
        double TaskWeight { get; set; }
        void GetTaskWeightDefault(ref double dDefault, ref double dMin, ref double dMax);
        bool EstimateNone { get; set; }
        bool GetEstimateNoneDefault();
        CbcBestWorstBuildOptions BestWorstTaskType { get; set; }
        CbcBestWorstBuildOptions GetBestWorstTaskTypeDefault();
        bool UseConstraints { get; set; }
        bool GetUseConstraintsDefault();
        bool UseScaleConstraints { get; set; }
        bool GetUseScaleConstraintsDefault();
        bool UseRespondentFilter { get; set; }
        bool GetUseRespondentFilterDefault();
        bool TabulateSolutions { get; set; }
        bool GetTabulateSolutionsDefault();
        bool DisplayRescaledUtils { get; set; }
        bool GetDisplayRescaledUtilsDefault();
        int RandomSeed { get; set; }
        void GetRandomSeedDefault(ref int iDefault, ref int iMin, ref int iMax);
    }
}
