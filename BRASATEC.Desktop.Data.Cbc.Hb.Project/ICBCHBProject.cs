/*
 * Declares the contract a CBC HB project exposes: ICBCHBProject gathers several other interfaces
 * and adds read-only access to the data, covariate, task list, attribute and estimation info
 * objects. IEstimationSettings pairs each estimation setting with a method that reports its
 * default. IExportLegacyFiles adds a VAL file export that reports through a status object and a
 * user-interaction callback. The compatibility coding enum declared here is mapped to
 * VariableCodingMethod by the extension methods beside the versioned params class.
 */
using Prism.Events;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    public interface ICBCHBProject : IProject, ISupportErrorQueries, IEstimationSettings, IExportLegacyFiles,
                                     IRequireApplicationSettings, ISupportDirtyEvents
    {
        /// <summary>
        /// Prism event aggregator exposed so that callers can publish and subscribe to events
        /// through the same aggregator as the project.
        /// </summary>
        IEventAggregator EventAggregator { get; }
        void UIInitialize(bool bInitialize);

        void BuildAttributesFromDataFile();

        void BuildCovariatesFromDemographicData();

        // Information associated with this project
        ICBCData DataInfo { get; }
        IDemographicData DemographicData { get; }
        ICbcChoiceTaskListItemList TaskListInfo { get; }
        IAttributeModel AttributeModel { get; }

        // Estimation info
        IConstraintInfo ConstraintInfo { get; }
        IRespondentFilterInfo RespondentFilterInfo { get; }
        IPriorCovarianceMatrixInfo PriorCovarianceMatrixInfo { get; }
        IAlphaMatrixInfo AlphaMatrixInfo { get; }
    }

    /// <summary>
    /// Numeric settings report a default together with the allowed minimum and maximum through ref
    /// parameters, which C# requires the caller to initialise before the call; boolean and enum
    /// settings return only their default.
    /// </summary>
    public interface IEstimationSettings
    {
        // Estimation Settings
        int BurnInIterations { get; set; }
        void GetBurnInIterationsDefault(ref int iDefault, ref int iMin, ref int iMax);

        int SavedDraws { get; set; }
        void GetSavedDrawsDefault(ref int iDefault, ref int iMin, ref int iMax);

        int SkipDraws { get; set; }
        void GetSkipDrawsDefault(ref int iDefault, ref int iMin, ref int iMax);

        int SkipGraph { get; set; }
        void GetSkipGraphDefault(ref int iDefault, ref int iMin, ref int iMax);

        int SkipLog { get; set; }
        void GetSkipLogDefault(ref int iDefault, ref int iMin, ref int iMax);

        bool SaveRandomDraws { get; set; }
        bool GetSaveRandomDrawsDefault();

        double TaskWeight { get; set; }
        void GetTaskWeightDefault(ref double dDefault, ref double dMin, ref double dMax);

        bool EstimateNone { get; set; }
        bool GetEstimateNoneDefault();

        CbcBestWorstBuildOptions BestWorstTaskType { get; set; }
        CbcBestWorstBuildOptions GetBestWorstTaskTypeDefault();

        bool UseConstraints { get; set; }
        bool GetUseConstraintsDefault();

        bool UseRespondentFilter { get; set; }
        bool GetUseRespondentFilterDefault();

        VariableCodingMethod VariableCoding { get; set; }
        VariableCodingMethod GetVariableCodingDefault();

        int PriorDegreesOfFreedom { get; set; }
        void GetPriorDegreesOfFreedomDefault(ref int iDefault, ref int iMin, ref int iMax);

        double PriorVariance { get; set; }
        void GetPriorVarianceDefault(ref double dDefault, ref double dMin, ref double dMax);

        bool UsePriorCovarianceMatrix { get; set; }
        bool GetUsePriorCovarianceMatrixDefault();

        double TargetAcceptance { get; set; }
        void GetTargetAcceptanceDefault(ref double dDefault, ref double dMin, ref double dMax);

        int RandomSeed { get; set; }
        void GetRandomSeedDefault(ref int iDefault, ref int iMin, ref int iMax);
    }

    public interface IExportLegacyFiles
    {
        void CreateVALFile(IStatus status, IUserInteraction callback);
    }

    /// <summary>
    /// Members carry explicit numbers, so the integer stored for each name stays fixed even if the
    /// members are reordered; ToVarCodingMethod treats 1 as 0 and 3 as 2.
    /// </summary>
    public enum CompatibilityVariableCodingMethod
    {
        Effects = 0,
        CategoricalEffects = 1, // Aliased to Effects
        DummyTail = 2,
        CategoricalDummyLastOmitted = 3, // Aliased to DummyTail
    }
}
