/*
 * Holds a flat set of CBC HB project settings as plain values and turns them into a
 * CBCHBProjectParams through ToProjectParams. Extension methods alongside it convert between
 * CompatibilityVariableCodingMethod and VariableCodingMethod. ToProjectParams depends on
 * ToVarCodingMethod for the coding field and on AttributeTable.ToAttributeModel for the
 * attributes, so AttributeTable must be set and VariableCoding must hold one of the four named
 * values before it is called. The two enum conversions are not inverses: four compatibility values
 * fold into two, and the way back always yields the Categorical names.
 */
using System;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    public class CBCHBProjectParams_v5_6_0
    {
        //Data Info
        public CBCData CBCData { get; set; }

        //Covariates
        public DemographicData DemographicData { get; set; }

        //Attributes
        public SerializableAttributeModel AttributeTable { get; set; }

        //Estimation settings
        public int NumBurnInIterations { get; set; }
        public int NumSavedDraws { get; set; }
        public int SkipDraw { get; set; }
        public int SkipGraph { get; set; }
        public int SkipLog { get; set; }
        public bool SaveDraws { get; set; }
        public double TaskWeight { get; set; }
        public bool EstimateNoneIfPresent { get; set; }
        public CbcBestWorstBuildOptions BestWorstTaskType { get; set; }
        public ConstraintInfo ConstraintList { get; set; }
        public RespondentFilterInfo.RespondentFilterInfo RespondentFilterList { get; set; }
        public CompatibilityVariableCodingMethod VariableCoding { get; set; }
        public int PriorDegreesOfFreedom { get; set; }
        public double PriorVariance { get; set; }
        /// <summary>
        /// Starts as a fresh instance, so the property is non-null unless something assigns null to
        /// it.
        /// </summary>
        public PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo PriorCovarianceMatrix { get; set; }
            = new PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo();
        public double TargetAcceptance { get; set; }
        public int RandomSeed { get; set; }
        public AlphaMatrixInfo.AlphaMatrixInfo AlphaMatrix { get; set; }

        //Notes
        public string Notes { get; set; }

        /// <summary>
        /// Copies every setting into a new CBCHBProjectParams. Parts such as CBCData, the
        /// constraint and filter lists, both matrices and Notes are assigned as they stand, while
        /// AttributeTable and VariableCoding go through conversions; a null AttributeTable throws
        /// NullReferenceException here.
        /// </summary>
        public CBCHBProjectParams ToProjectParams()
        {
            // Entries written as Name = { Value = x } do not create the target property; they set
            // Value on the object that the new CBCHBProjectParams already exposes through that
            // property's getter. Each of those properties must therefore be non-null right after
            // construction, or this initializer throws.
            return new CBCHBProjectParams
                   {
                       CBCData = CBCData,
                       DemographicData = DemographicData,
                       AttributeModel = AttributeTable.ToAttributeModel(),
                       NumBurnInIterations =
                       {
                           Value = NumBurnInIterations,
                       },
                       NumSavedDraws =
                       {
                           Value = NumSavedDraws,
                       },
                       SkipDraw =
                       {
                           Value = SkipDraw,
                       },
                       SkipGraph =
                       {
                           Value = SkipGraph,
                       },
                       SkipLog =
                       {
                           Value = SkipLog,
                       },
                       SaveDraws =
                       {
                           Value = SaveDraws,
                       },
                       TaskWeight =
                       {
                           Value = TaskWeight,
                       },
                       EstimateNoneIfPresent =
                       {
                           Value = EstimateNoneIfPresent,
                       },
                       BestWorstTaskType = BestWorstTaskType,
                       ConstraintList = ConstraintList,
                       RespondentFilterList = RespondentFilterList,
                       VariableCoding = VariableCoding.ToVarCodingMethod(),
                       PriorDegreesOfFreedom =
                       {
                           Value = PriorDegreesOfFreedom,
                       },
                       PriorVariance =
                       {
                           Value = PriorVariance,
                       },
                       PriorCovarianceMatrix = PriorCovarianceMatrix,
                       TargetAcceptance =
                       {
                           Value = TargetAcceptance,
                       },
                       RandomSeed =
                       {
                           Value = RandomSeed,
                       },
                       AlphaMatrix = AlphaMatrix,
                       Notes = Notes,
                   };
        }
    }

    public static class CompatibilityVariableCodingMethodExtensions
    {
        /// <summary>
        /// Collapses each alias onto its base method, e.g. CategoricalEffects (1) and Effects (0)
        /// both become Effects; any integer outside the four named values falls through to the
        /// throw.
        /// </summary>
        public static VariableCodingMethod ToVarCodingMethod(
            this CompatibilityVariableCodingMethod method)
        {
            switch (method)
            {
                case CompatibilityVariableCodingMethod.Effects:
                case CompatibilityVariableCodingMethod.CategoricalEffects:
                    return VariableCodingMethod.Effects;

                case CompatibilityVariableCodingMethod.DummyTail:
                case CompatibilityVariableCodingMethod.CategoricalDummyLastOmitted:
                    return VariableCodingMethod.DummyTail;
            }

            throw new ArgumentOutOfRangeException(nameof(method));
        }

        /// <summary>
        /// Returns the Categorical member for each method, so a round trip that starts from Effects
        /// ends at CategoricalEffects rather than Effects; any other VariableCodingMethod value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static CompatibilityVariableCodingMethod ToLegacyMethod(this VariableCodingMethod method)
        {
            switch (method)
            {
                case VariableCodingMethod.Effects:
                    return CompatibilityVariableCodingMethod.CategoricalEffects;
                case VariableCodingMethod.DummyTail:
                    return CompatibilityVariableCodingMethod.CategoricalDummyLastOmitted;
            }

            throw new ArgumentOutOfRangeException(nameof(method));
        }
    }
}
