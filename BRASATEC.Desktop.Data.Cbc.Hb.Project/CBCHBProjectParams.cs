/*
 * Holds the settings of a CBC HB project as public fields, each created with its starting value so
 * a new instance can be used at once. The legacy import fills one from ATT, VAL, EFF and CON
 * files. ToSerializableParams turns it into a CBCHBProjectParams_v5_6_0 object, reducing each
 * setting wrapper to its Value, cloning or rebuilding the data objects and wrapping the attribute
 * model.
 */
using System.Runtime.CompilerServices;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Cbc;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;
using BRASATEC.Data.VariableCoding.Abstractions;

#nullable enable
namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    public class CBCHBProjectParams
    {
        public CBCData CBCData = new CBCData();
        public DemographicData DemographicData = new DemographicData();
        /// <summary>
        /// The legacy import either replaces this with a model built from the ATT file or adds
        /// attributes read from the choice file header to this empty one.
        /// </summary>
        public AttributeModel AttributeModel = new AttributeModel();

        public IntegerSetting NumBurnInIterations = new IntegerSetting(10000, 0, 10000000);
        public IntegerSetting NumSavedDraws = new IntegerSetting(10000, 1, 10000000);
        public IntegerSetting SkipDraw = new IntegerSetting(5, 1, 1000);
        public IntegerSetting SkipGraph = new IntegerSetting(1, 1, 10000);
        public IntegerSetting SkipLog = new IntegerSetting(100, 1, 100000);
        public BooleanSetting SaveDraws = new BooleanSetting(false);
        public DoubleSetting TaskWeight = new DoubleSetting(1.0, 1.0, 10.0);
        /// <summary>
        /// The legacy import overwrites this with the EFF file's EstimateNone whenever an EFF file
        /// was read.
        /// </summary>
        public BooleanSetting EstimateNoneIfPresent = new BooleanSetting(true);

        /// <summary>
        /// There is no initializer, so this keeps its type's default until set, and
        /// ToSerializableParams copies it unchanged.
        /// </summary>
        public BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions BestWorstTaskType;

        public BRASATEC.Desktop.Data.Cbc.Constraints.ConstraintInfo ConstraintList = new BRASATEC.Desktop.Data.Cbc.Constraints.ConstraintInfo();
        public BRASATEC.Desktop.Data.RespondentFilterInfo.RespondentFilterInfo RespondentFilterList = new BRASATEC.Desktop.Data.RespondentFilterInfo.RespondentFilterInfo();

        public VariableCodingMethod VariableCoding = VariableCodingMethod.DummyCoding;

        public IntegerSetting PriorDegreesOfFreedom = new IntegerSetting(5, 2, 100000);
        public DoubleSetting PriorVariance = new DoubleSetting(1.0, 0.05, 100.0);
        /// <summary>
        /// The import enables this only when there is no none option and every attribute is
        /// NoneIncluded with one dummy-coded parameter. It then fills an n-by-n matrix with 2 on
        /// the diagonal and 1 elsewhere, so three attributes give rows {2,1,1}, {1,2,1} and
        /// {1,1,2}.
        /// </summary>
        public BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo PriorCovarianceMatrix = new BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo();

        public DoubleSetting TargetAcceptance = new DoubleSetting(0.3, 0.01, 0.99);

        public IntegerSetting RandomSeed = new IntegerSetting(1, 0, 10000);

        public BRASATEC.Desktop.Data.AlphaMatrixInfo.AlphaMatrixInfo AlphaMatrix = new BRASATEC.Desktop.Data.AlphaMatrixInfo.AlphaMatrixInfo();

        public string Notes = string.Empty;

        /// <summary>
        /// A null CBCData or DemographicData becomes a new empty instance rather than failing.
        /// DemographicData.Clone carries only the demographics file path. The constraint, filter,
        /// covariance and alpha matrix objects are assigned as they are, with no Clone call.
        /// </summary>
        public CBCHBProjectParams_v5_6_0 ToSerializableParams()
        {
            return new CBCHBProjectParams_v5_6_0
            {
                CBCData = this.CBCData?.Clone() ?? new CBCData(),
                DemographicData = this.DemographicData?.Clone()
                    ?? new DemographicData(),

                AttributeTable = new SerializableAttributeModel(this.AttributeModel),

                NumBurnInIterations = this.NumBurnInIterations.Value,
                NumSavedDraws = this.NumSavedDraws.Value,
                SkipDraw = this.SkipDraw.Value,
                SkipGraph = this.SkipGraph.Value,
                SkipLog = this.SkipLog.Value,
                SaveDraws = this.SaveDraws.Value,
                TaskWeight = this.TaskWeight.Value,
                EstimateNoneIfPresent = this.EstimateNoneIfPresent.Value,

                BestWorstTaskType = this.BestWorstTaskType,
                ConstraintList = this.ConstraintList,
                RespondentFilterList = this.RespondentFilterList,
                VariableCoding = this.VariableCoding.ToLegacyMethod(),

                PriorDegreesOfFreedom = this.PriorDegreesOfFreedom.Value,
                PriorVariance = this.PriorVariance.Value,
                PriorCovarianceMatrix = this.PriorCovarianceMatrix,

                TargetAcceptance = this.TargetAcceptance.Value,
                RandomSeed = this.RandomSeed.Value,

                AlphaMatrix = this.AlphaMatrix,
                Notes = this.Notes,

            };
        }
    }
}
