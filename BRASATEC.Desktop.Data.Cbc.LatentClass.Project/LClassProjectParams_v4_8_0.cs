/*
 * Holds one saved latent class project as its file stores it, as plain values, and turns it into
 * the live settings object with ToProjectParams. The numeric and boolean values go into setting
 * objects that the new LClassProjectParams already holds. Data, demographics name, constraints,
 * filters and weights are passed over as they are. A null demographics file name or null notes
 * become empty strings.
 */
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Legacy.Demographics;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>The project file layout (root element = class name); ToProjectParams gives the live settings.</summary>
    public class LClassProjectParams_v4_8_0
    {
        public CBCData CBCData { get; set; }
        public string DemographicsFile { get; set; }
        /// <summary>
        /// Must be set before ToProjectParams runs, because it is converted with ToAttributeModel
        /// and, unlike the two strings, has no null fallback.
        /// </summary>
        public SerializableAttributeModel AttributeTable { get; set; }
        public int MinGroups { get; set; }
        public int MaxGroups { get; set; }
        public int NumReplications { get; set; }
        public int MaxIterations { get; set; }
        public double ConvergenceLimit { get; set; }
        public double TaskWeight { get; set; }
        public bool EstimateNone { get; set; }
        public CbcBestWorstBuildOptions BestWorstTaskType { get; set; }
        public ConstraintInfo ConstraintList { get; set; }
        public bool UseScaleConstraints { get; set; }
        public RespondentFilterInfo.RespondentFilterInfo RespondentFilterList { get; set; }
        public RespondentWeightInfo.RespondentWeightInfo RespondentWeights { get; set; }
        public bool TabulateSolutions { get; set; }
        public bool DisplayRescaledUtils { get; set; }
        public int RandomSeed { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// Nested initializers such as MinGroups = { Value = MinGroups } do not replace the member
        /// of the new LClassProjectParams. They set Value on the object that member already holds,
        /// so anything else that object carries is kept. BestWorstTaskType, by contrast, is
        /// assigned directly.
        /// </summary>
        public LClassProjectParams ToProjectParams() => new LClassProjectParams
        {
            CBCData = CBCData,
            DemographicData = new Hb.Project.DemographicData { DemographicsFile = DemographicsFile ?? string.Empty },
            AttributeModel = AttributeTable.ToAttributeModel(),
            MinGroups = { Value = MinGroups },
            MaxGroups = { Value = MaxGroups },
            NumReplications = { Value = NumReplications },
            MaxIterations = { Value = MaxIterations },
            ConvergenceLimit = { Value = ConvergenceLimit },
            TaskWeight = { Value = TaskWeight },
            EstimateNone = { Value = EstimateNone },
            BestWorstTaskType = BestWorstTaskType,
            ConstraintList = ConstraintList,
            UseScaleConstraints = { Value = UseScaleConstraints },
            RespondentFilterList = RespondentFilterList,
            RespondentWeights = RespondentWeights,
            TabulateSolutions = { Value = TabulateSolutions },
            DisplayRescaledUtils = { Value = DisplayRescaledUtils },
            RandomSeed = { Value = RandomSeed },
            Notes = Notes ?? string.Empty
        };
    }
}
