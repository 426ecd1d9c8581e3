/*
 * Converts a flat set of hierarchical Bayes project settings into a CBCHBProjectParams, with the
 * data-file section stored using its own response, none-option and task-type enums.
 * ToProjectParams calls CompatibilityCBCData.ToCurrentVersion, which maps each of those enums
 * member by member onto the Cbc types. It also converts every task list item. An undefined enum
 * value stops the conversion with NotImplementedException. Setting wrappers are copied by Value,
 * and the remaining sections are passed across unchanged.
 */
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using System;
using System.Linq;
using BRASATEC.Analysis.Hb.CovarianceMatrix.Conjoint;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    /// <summary>
    /// Setting properties begin as new wrappers with default values, while the section properties
    /// without initializers begin null.
    /// </summary>
    public class CBCHBProjectParams_v5_5_0
    {
        /// <summary>
        /// Must be non-null before ToProjectParams, which calls ToCurrentVersion on it unguarded.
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
        /// A null value here makes ToAttributeModel in ToProjectParams throw
        /// NullReferenceException.
        /// </summary>
        public BRASATEC.Data.Conjoint.Attributes.XmlSerialization.SerializableAttributeModel AttributeTable
        {
            get; set;
        }

        public CbcBestWorstBuildOptions BestWorstTaskType 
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
        /// Converted with ToVarCodingMethod during ToProjectParams, so it has to be set first.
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
        /// Each wrapper exists from construction, so a setting never assigned reaches the result as
        /// 0, 0.0 or false; an absent RandomSeed, for example, becomes 0.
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
        /// This public field is non-null from construction and is handed over unconverted.
        /// </summary>
        public PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo PriorCovarianceMatrix = new PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo();
        public CompatibilityDoubleSetting TargetAcceptance { get; set; } = new CompatibilityDoubleSetting();
        public CompatibilityIntegerSetting RandomSeed { get; set; } = new CompatibilityIntegerSetting();

        public string Notes
        {
            get; set;
        }


        /// <summary>
        /// Only DataFileType uses the target enum directly; ResponseType, NoneType and the task
        /// items use local types that ToCurrentVersion translates.
        /// </summary>
        public class CompatibilityCBCData
        {
            /// <summary>
            /// Already of the target type, so ToCurrentVersion copies it without mapping, undefined
            /// values included.
            /// </summary>
            public Data.Cbc.DataFileInfo.DataFileTypes DataFileType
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

            public CompatibilityChoiceTaskResponseType ResponseType
            {
                get; set;
            }

            public CompatibilityChoiceTaskNoneOption NoneType
            {
                get; set;
            }

            public CompatibilityChoiceTaskListItem[] TaskInfoList
            {
                get; set;
            }

            /// <summary>
            /// Builds a new CBCData on each call, mapping enums by matching member names and
            /// rebuilding the task list as new items.
            /// </summary>
            public CBCData ToCurrentVersion()
            {
                // An undefined response or none value, such as
                // (CompatibilityChoiceTaskResponseType)7, throws NotImplementedException. A null
                // TaskInfoList makes Select throw ArgumentNullException, and an empty array yields
                // an empty array.
                var result = new CBCData()
                {
                    DataFileType = DataFileType,
                    DataFile = DataFile,
                    RespondentFile = RespondentFile,
                    ResponseType = ResponseType switch
                    {
                        CompatibilityChoiceTaskResponseType.PerTask => CbcChoiceTaskResponseType.PerTask,
                        CompatibilityChoiceTaskResponseType.PerConcept => CbcChoiceTaskResponseType.PerConcept,
                        CompatibilityChoiceTaskResponseType.PerContext => CbcChoiceTaskResponseType.PerContext,
                        CompatibilityChoiceTaskResponseType.BestWorst => CbcChoiceTaskResponseType.BestWorst,
                        _ => throw new NotImplementedException(),
                    },
                    NoneType = NoneType switch
                    {
                        CompatibilityChoiceTaskNoneOption.NotPresent => CbcChoiceTaskNoneOption.NotPresent,
                        CompatibilityChoiceTaskNoneOption.Present => CbcChoiceTaskNoneOption.Present,
                        CompatibilityChoiceTaskNoneOption.DualResponse => CbcChoiceTaskNoneOption.DualResponse,
                        _ => throw new NotImplementedException(),
                    },
                    TaskInfoList = TaskInfoList.Select(x => x.ToChoiceTaskListItem()).ToArray(),
                };

                return result;
            }
        }

        /// <summary>
        /// XmlSerializer treats this class under the type name ChoiceTaskListItem, so renaming the
        /// class does not change that name in XML.
        /// </summary>
        [System.Xml.Serialization.XmlType("ChoiceTaskListItem")]
        public class CompatibilityChoiceTaskListItem
        {
            public string TaskLabel { get; set; }
            public CompatibilityChoiceTaskType TaskType { get; set; }
            public bool IncludeTask { get; set; }

            /// <summary>
            /// Returns a new item with the label and include flag copied, and the task type mapped
            /// by name; an undefined task type throws NotImplementedException.
            /// </summary>
            internal CbcChoiceTaskListItem ToChoiceTaskListItem() => new()
            { 
                TaskLabel = TaskLabel,
                TaskType = TaskType switch
                {
                    CompatibilityChoiceTaskType.Random => CbcChoiceTaskType.Random,
                    CompatibilityChoiceTaskType.Fixed => CbcChoiceTaskType.Fixed,
                    _ => throw new NotImplementedException(),
                },
                IncludeTask = IncludeTask,
            };
        }

        /// <summary>
        /// XmlSerializer reads and writes enum values by member name, so renaming a member stops
        /// stored text for that member from loading. Each member also needs a case in
        /// ToChoiceTaskListItem.
        /// </summary>
        public enum CompatibilityChoiceTaskType
        {
            Random,
            Fixed,
        }

        /// <summary>
        /// Every member needs a matching case in ToCurrentVersion, or converting that value throws
        /// NotImplementedException.
        /// </summary>
        public enum CompatibilityChoiceTaskResponseType
        {
            PerTask,
            PerConcept,
            PerContext,
            BestWorst,
        }

        /// <summary>
        /// Mapped one to one in ToCurrentVersion, and any value outside these three throws there.
        /// </summary>
        public enum CompatibilityChoiceTaskNoneOption
        {
            NotPresent,
            Present,
            DualResponse,
        }

        /// <summary>
        /// Conversion reads only Value, so these wrapper objects never become part of the result.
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
        /// Creates a fresh CBCHBProjectParams, converts three sections, copies each setting by
        /// Value, and passes the rest through.
        /// </summary>
        public CBCHBProjectParams ToProjectParams()
        {
            // CBCData and AttributeTable are dereferenced without checks, and any exception from
            // ToCurrentVersion propagates before a result is returned.
            var result = new CBCHBProjectParams
            {
                CBCData = CBCData.ToCurrentVersion(),
                DemographicData = DemographicData,
                AttributeModel = AttributeTable.ToAttributeModel()
            };

            // These writes target setting objects already held by the new result, so they rely on
            // CBCHBProjectParams creating them.
            result.NumBurnInIterations.Value = NumBurnInIterations.Value;
            result.NumSavedDraws.Value = NumSavedDraws.Value;
            result.SkipDraw.Value = SkipDraw.Value;
            result.SkipGraph.Value = SkipGraph.Value;
            result.SkipLog.Value = SkipLog.Value;
            result.SaveDraws.Value = SaveDraws.Value;
            result.TaskWeight.Value = TaskWeight.Value;
            result.EstimateNoneIfPresent.Value = EstimateNoneIfPresent.Value;

            // These sections are assigned unconverted and unchecked, so a null value here reaches
            // the result as null.
            result.BestWorstTaskType = BestWorstTaskType;
            result.ConstraintList = ConstraintList;
            result.RespondentFilterList = RespondentFilterList;
            // This is the only conversion in the group, and a null VariableCoding throws
            // NullReferenceException.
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
