/*
 * Holds each setting of a latent class project as a public field that LClassProject reads and
 * changes in place. The fields are initialized per object, so each project gets its own instances.
 * ToSerializableParams flattens this into the versioned form that Save writes, turning each
 * setting object into its plain value. Load rebuilds it through ToProjectParams on that form.
 */
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Legacy.Demographics;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>The settings of a latent class project; each numeric setting carries its default, minimum and maximum.</summary>
    public class LClassProjectParams
    {
        public CBCData CBCData = new CBCData();
        public Hb.Project.DemographicData DemographicData = new Hb.Project.DemographicData();
        public AttributeModel AttributeModel = new AttributeModel();

        /// <summary>
        /// Read as default, minimum and maximum: groups default to 2 through 5, each between 1 and
        /// 30. That MinGroups does not exceed MaxGroups is checked only by QueryErrors.
        /// </summary>
        public IntegerSetting MinGroups = new IntegerSetting(2, 1, 30);
        public IntegerSetting MaxGroups = new IntegerSetting(5, 1, 30);
        public IntegerSetting NumReplications = new IntegerSetting(5, 1, 1000);
        public IntegerSetting MaxIterations = new IntegerSetting(100, 1, 100000);
        /// <summary>
        /// Convergence defaults to 0.01, within 0.000001 to 100.
        /// </summary>
        public DoubleSetting ConvergenceLimit = new DoubleSetting(0.01, 0.000001, 100.0);
        /// <summary>Weight of a constant-sum task; discrete choices always weigh 1.</summary>
        public DoubleSetting TaskWeight = new DoubleSetting(5.0, 1.0, 100.0);
        public BooleanSetting EstimateNone = new BooleanSetting(true);
        /// <summary>
        /// There is no setting object here: the value is saved as it stands, and the default that
        /// GetBestWorstTaskTypeDefault reports is defined in LClassProject.
        /// </summary>
        public CbcBestWorstBuildOptions BestWorstTaskType;
        public ConstraintInfo ConstraintList = new ConstraintInfo();
        public BooleanSetting UseScaleConstraints = new BooleanSetting(false);
        public RespondentFilterInfo.RespondentFilterInfo RespondentFilterList = new RespondentFilterInfo.RespondentFilterInfo();
        public RespondentWeightInfo.RespondentWeightInfo RespondentWeights = new RespondentWeightInfo.RespondentWeightInfo();
        public BooleanSetting TabulateSolutions = new BooleanSetting(false);
        public BooleanSetting DisplayRescaledUtils = new BooleanSetting(true);
        /// <summary>0 draws a random seed.</summary>
        public IntegerSetting RandomSeed = new IntegerSetting(1, 0, 10000);

        /// <summary>
        /// Starts empty rather than null, which matters for the string comparison in SetNotes.
        /// </summary>
        public string Notes = string.Empty;

        /// <summary>The saved form; the data, constraint, filter and weight objects are shared, not copied.</summary>
        public LClassProjectParams_v4_8_0 ToSerializableParams() => new LClassProjectParams_v4_8_0
        {
            CBCData = CBCData.Clone(),
            DemographicsFile = DemographicData.DemographicsFile,
            AttributeTable = new SerializableAttributeModel(AttributeModel),
            MinGroups = MinGroups.Value,
            MaxGroups = MaxGroups.Value,
            NumReplications = NumReplications.Value,
            MaxIterations = MaxIterations.Value,
            ConvergenceLimit = ConvergenceLimit.Value,
            TaskWeight = TaskWeight.Value,
            EstimateNone = EstimateNone.Value,
            BestWorstTaskType = BestWorstTaskType,
            ConstraintList = ConstraintList,
            UseScaleConstraints = UseScaleConstraints.Value,
            RespondentFilterList = RespondentFilterList,
            RespondentWeights = RespondentWeights,
            TabulateSolutions = TabulateSolutions.Value,
            DisplayRescaledUtils = DisplayRescaledUtils.Value,
            RandomSeed = RandomSeed.Value,
            Notes = Notes
        };
    }
}
