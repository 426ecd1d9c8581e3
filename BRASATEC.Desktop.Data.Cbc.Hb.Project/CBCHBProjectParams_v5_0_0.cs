/*
 * Converts a flat set of hierarchical Bayes project settings into a CBCHBProjectParams. The nested
 * CompatibilityCBCData rebuilds the data-file section as a CBCData. The small Compatibility
 * setting classes each hold one value, which ToProjectParams copies into the matching setting of
 * the new object. All properties must be filled before ToProjectParams is called. CBCData,
 * AttributeTable and VariableCoding are converted without null checks, while the other sections
 * and plain values are passed across as they are.
 */
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Analysis.Hb.CovarianceMatrix.Conjoint;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    /// <summary>
    /// Every setting property starts as a fresh wrapper with Value 0, 0.0 or false, while the
    /// section properties without initializers start null and stay so unless assigned.
    /// </summary>
    public class CBCHBProjectParams_v5_0_0
    {
        /// <summary>
        /// Must be non-null when ToProjectParams runs, because ToCBCData is called on it unguarded.
        /// </summary>
        public CompatibilityCBCData CBCData
        {
            get; set;
        }

        public DemographicData DemographicData
        {
            get; set;
        }

        /// <summary>
        /// Turned into an attribute model by ToAttributeModel in ToProjectParams, so a null here
        /// ends that conversion with NullReferenceException.
        /// </summary>
        public BRASATEC.Data.Conjoint.Attributes.XmlSerialization.SerializableAttributeModel AttributeTable
        {
            get; set;
        }

        public Constraints.ConstraintInfo ConstraintList
        {
            get; set;
        }

        public RespondentFilterInfo.RespondentFilterInfo RespondentFilterList
        {
            get; set;
        }

        /// <summary>
        /// Converted with ToVarCodingMethod in ToProjectParams and must likewise be non-null by
        /// then.
        /// </summary>
        public CompatibilityVariableCodingMethod VariableCoding
        {
            get; set;
        }

        public AlphaMatrixInfo.AlphaMatrixInfo AlphaMatrix
        {
            get; set;
        }

        /// <summary>
        /// Because each wrapper is created up front, an unset setting reaches ToProjectParams as a
        /// default rather than as a null reference; an absent NumBurnInIterations, for example, is
        /// copied as 0.
        /// </summary>
        public CompatibilityIntegerSetting NumBurnInIterations { get; set; } = new CompatibilityIntegerSetting();
        public CompatibilityIntegerSetting NumSavedDraws { get; set; } = new CompatibilityIntegerSetting();
        public CompatibilityIntegerSetting SkipDraw { get; set; } = new CompatibilityIntegerSetting();
        public CompatibilityIntegerSetting SkipGraph { get; set; } = new CompatibilityIntegerSetting();
        public CompatibilityIntegerSetting SkipLog { get; set; } = new CompatibilityIntegerSetting();
        public CompatibilityBooleanSetting SaveDraws { get; set; } = new CompatibilityBooleanSetting();
        public CompatibilityDoubleSetting TaskWeight { get; set; } = new CompatibilityDoubleSetting();
        public CompatibilityBooleanSetting EstimateNoneIfPresent { get; set; } = new CompatibilityBooleanSetting();

        public CompatibilityIntegerSetting PriorDegreesOfFreedom { get; set; } = new CompatibilityIntegerSetting();
        public CompatibilityDoubleSetting PriorVariance { get; set; } = new CompatibilityDoubleSetting();
        /// <summary>
        /// This is a public field, not a property, and it starts with a new instance, so it is
        /// non-null unless replaced; ToProjectParams hands it over unconverted.
        /// </summary>
        public PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo PriorCovarianceMatrix = new PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo();
        public CompatibilityDoubleSetting TargetAcceptance { get; set; } = new CompatibilityDoubleSetting();
        public CompatibilityIntegerSetting RandomSeed { get; set; } = new CompatibilityIntegerSetting();

        public string Notes
        {
            get; set;
        }


        /// <summary>
        /// Holds the data-file section with its own DataFileTypes enum, and ToCBCData maps it onto
        /// a CBCData.
        /// </summary>
        public class CompatibilityCBCData
        {
            /// <summary>
            /// Four members here feed only three target types in ToCBCData, because LegacyCho has
            /// no target of its own.
            /// </summary>
            public enum DataFileTypes
            {
                LegacyCho,
                LegacyChoice,
                SingleCSV,
                DualCSV,
            }

            public DataFileTypes DataFileType
            {
                get; set;
            }

            public string DataFile
            {
                get; set;
            }

            public string RespondentFile
            {
                get; set;
            }

            public CbcChoiceTaskResponseType ResponseType
            {
                get; set;
            }

            public CbcChoiceTaskNoneOption NoneType
            {
                get; set;
            }

            public CbcChoiceTaskListItem[] TaskInfoList
            {
                get; set;
            }

            /// <summary>
            /// Builds a new CBCData each call, copying the file names, response and none options,
            /// and the task list, then choosing the file type by switch.
            /// </summary>
            public CBCData ToCBCData()
            {
                // TaskInfoList is an array, so the result refers to the same array instance and
                // changes to its items show in both objects.
                var result = new CBCData()
                {
                    DataFile = DataFile,
                    RespondentFile = RespondentFile,
                    ResponseType = ResponseType,
                    NoneType = NoneType,
                    TaskInfoList = TaskInfoList
                };

                switch (DataFileType)
                {
                    // Both legacy members map to LegacyChoice, so after conversion LegacyCho can
                    // no longer be told apart from LegacyChoice.
                    case DataFileTypes.LegacyCho:
                    case DataFileTypes.LegacyChoice:
                        result.DataFileType = Data.Cbc.DataFileInfo.DataFileTypes.LegacyChoice;
                        break;
                    case DataFileTypes.SingleCSV:
                        result.DataFileType = Data.Cbc.DataFileInfo.DataFileTypes.SingleCSV;
                        break;
                    case DataFileTypes.DualCSV:
                        result.DataFileType = Data.Cbc.DataFileInfo.DataFileTypes.DualCSV;
                        break;
                    // A value outside the four members, such as (DataFileTypes)7, falls through
                    // here and leaves result.DataFileType as CBCData set it on construction, with
                    // no error.
                    default:
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// ToProjectParams reads only Value from these wrappers, so the wrapper objects themselves
        /// never reach the result.
        /// </summary>
        public class CompatibilityDoubleSetting
        {
            public double Value
            {
                get; set;
            }
        }

        public class CompatibilityIntegerSetting
        {
            public int Value
            {
                get; set;
            }
        }

        public class CompatibilityBooleanSetting
        {
            public bool Value
            {
                get; set;
            }
        }

        /// <summary>
        /// Builds a new CBCHBProjectParams each call, converting three sections, copying each
        /// setting by its Value, and passing the remaining sections across unchanged.
        /// </summary>
        public CBCHBProjectParams ToProjectParams()
        {
            // CBCData and AttributeTable are dereferenced here without checks, so either being
            // null throws NullReferenceException before any setting is copied.
            var result = new CBCHBProjectParams
            {
                CBCData = CBCData.ToCBCData(),
                DemographicData = DemographicData,
                AttributeModel = AttributeTable.ToAttributeModel()
            };

            // Values are written into setting objects the new CBCHBProjectParams already holds, so
            // this step relies on it creating them and would throw NullReferenceException if any
            // were null.
            result.NumBurnInIterations.Value = NumBurnInIterations.Value;
            result.NumSavedDraws.Value = NumSavedDraws.Value;
            result.SkipDraw.Value = SkipDraw.Value;
            result.SkipGraph.Value = SkipGraph.Value;
            result.SkipLog.Value = SkipLog.Value;
            result.SaveDraws.Value = SaveDraws.Value;
            result.TaskWeight.Value = TaskWeight.Value;
            result.EstimateNoneIfPresent.Value = EstimateNoneIfPresent.Value;

            // These sections are assigned without conversion, so whatever was loaded, null
            // included, passes straight into the result.
            result.ConstraintList = ConstraintList;
            result.RespondentFilterList = RespondentFilterList;
            // VariableCoding is the only section in this group that needs converting, and it must
            // be non-null here.
            result.VariableCoding = VariableCoding.ToVarCodingMethod();
            result.PriorDegreesOfFreedom.Value = PriorDegreesOfFreedom.Value;
            result.PriorVariance.Value = PriorVariance.Value;
            result.PriorCovarianceMatrix = PriorCovarianceMatrix;
            result.TargetAcceptance.Value = TargetAcceptance.Value;
            result.RandomSeed.Value = RandomSeed.Value;
            result.AlphaMatrix = AlphaMatrix;
            result.Notes = Notes;

            return result;
        }
    }
}
