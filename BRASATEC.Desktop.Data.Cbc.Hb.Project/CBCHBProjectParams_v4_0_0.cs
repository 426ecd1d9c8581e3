/*
 * Holds the settings of a saved project file as plain public fields and nested classes, and
 * converts them into a CBCHBProjectParams object. The nested types follow the stored layout:
 * attributes with their levels, interactions, choice tasks, three kinds of constraint, respondent
 * filters and a prior covariance matrix. The XML serialization attributes on Constraint let a
 * constraint array holding the derived types be written and read. ToProjectParams walks these
 * parts in turn and copies or translates each one into the current model. On the way it reduces
 * one-based constraint attribute and level numbers to zero-based ones and maps each local enum
 * onto its counterpart.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.Constraints;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    /// <summary>
    /// Each field starts at the value shown, but the arrays inside the nested objects start null.
    /// ToProjectParams loops over those arrays without a null check, so they must be filled, at
    /// least with empty arrays, before it is called.
    /// </summary>
    public class CBCHBProjectParams_v4_0_0
    {
        /// <summary>
        /// ToProjectParams records this path as a single CSV choice file, because no file type is
        /// stored alongside it.
        /// </summary>
        public string DataFile = String.Empty;
        public bool SaveDraws = false;
        public AttributeTableClass AttributeTable = new AttributeTableClass();
        public ChoiceTaskListClass TaskList = new ChoiceTaskListClass();
        /// <summary>
        /// These four counts are copied unchanged into the Value property of the matching settings
        /// in ToProjectParams.
        /// </summary>
        public Int32 NumBurnInIterations = 10000;
        public Int32 NumSavedDraws = 10000;
        public Int32 SkipDraw = 5;
        public Int32 SkipLog = 100;
        /// <summary>
        /// Copied as is, like the flags SaveDraws and EstimateNoneIfPresent.
        /// </summary>
        public double TaskWeight = 5.0;
        /// <summary>
        /// Translated into VariableCodingMethod by the switch near the end of ToProjectParams.
        /// </summary>
        public VariableCodingEnum VariableCoding = VariableCodingEnum.Effects;
        public bool EstimateNoneIfPresent = true;
        public ConstraintListClass ConstraintList = new ConstraintListClass();
        public RespondentFilterListClass RespondentFilterList = new RespondentFilterListClass();
        public bool UseSmartStart = true;
        /// <summary>
        /// The prior degrees of freedom, variance, matrix and random seed are handed on unchanged.
        /// </summary>
        public Int32 PriorDegreesOfFreedom = 5;
        public double PriorVariance = 2.0;
        public PriorCovarianceMatrixClass PriorCovarianceMatrix = new PriorCovarianceMatrixClass();
        public Int32 RandomSeed = 0;
        public String Notes = String.Empty;

        #region AttributeTableClass

        /// <summary>
        /// One stored level; its label and value are both passed to the model's AttributeLevel
        /// constructor.
        /// </summary>
        public class AttributeLevel
        {
            public String Label { get; set; }
            public double Value { get; set; }
        }

        /// <summary>
        /// A level's position in Levels, counted from 1, is the level number that LevelConstraint
        /// stores, because levels are added to the model in this order.
        /// </summary>
        public class Attribute
        {
            public AttributeLevel[] Levels { get; set; }
            public String Label { get; set; }
            public AttributeCodingMethod CodingMethod { get; set; }
            public AttributeRankOrder RankOrder { get; set; }
        }

        /// <summary>
        /// Both attribute numbers are passed to the model exactly as stored.
        /// </summary>
        public class AttributeInteraction
        {
            public Int32 Attribute1 { get; set; }
            public Int32 Attribute2 { get; set; }
        }

        /// <summary>
        /// ToProjectParams reads both arrays, so neither may be null.
        /// </summary>
        public class AttributeTableClass
        {
            public Attribute[] Attributes { get; set; }
            public AttributeInteraction[] Interactions { get; set; }
        }
        
        #endregion

        #region ChoiceTaskListClass

        public class ChoiceTaskListClass
        {
            /// <summary>
            /// One stored choice task; its label, type and include flag are copied into a
            /// CbcChoiceTaskListItem, keeping list order.
            /// </summary>
            public class ChoiceTaskListItem
            {
                public String TaskLabel;
                public CbcChoiceTaskType TaskType;
                public Boolean IncludeTask;
            }

            public ChoiceTaskListItem[] Tasks { get; set; }
        }

        #endregion

        #region ConstraintListClass

        /// <summary>
        /// XmlInclude names each derived constraint type so that XML serialization can handle a
        /// Constraint array holding any of them. A new derived type needs its own XmlInclude here.
        /// </summary>
        [System.Xml.Serialization.XmlInclude(typeof(LevelConstraint))]
        [System.Xml.Serialization.XmlInclude(typeof(LinearZeroConstraint))]
        [System.Xml.Serialization.XmlInclude(typeof(TwoLinearsConstraint))]
        abstract public class Constraint
        {
            public ConstraintComparator Comparator { get; set; }

            /// <summary>
            /// CType is left out of the XML. After loading it comes from enumType, which each of
            /// the three derived constructors sets, so it matches the runtime type.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public ConstraintType CType { get { return enumType; } }

            protected ConstraintType enumType;
        }

        public class LevelConstraint : Constraint
        {
            public LevelConstraint()
            {
                enumType = ConstraintType.Level;
                // Level constraints start as GreaterThan; the other two kinds start at the enum
                // default, LessThan.
                Comparator = ConstraintComparator.GreaterThan;
            }

            /// <summary>
            /// All three numbers are one-based; ToProjectParams subtracts 1 from each.
            /// </summary>
            public Int32 Attribute { get; set; }
            public Int32 Level1 { get; set; }
            public Int32 Level2 { get; set; }
        }

        public class LinearZeroConstraint : Constraint
        {
            public LinearZeroConstraint()
            {
                enumType = ConstraintType.LinearZero;
            }

            /// <summary>
            /// One-based attribute number, reduced by 1 on conversion.
            /// </summary>
            public Int32 Attribute { get; set; }
        }

        public class TwoLinearsConstraint : Constraint
        {
            public TwoLinearsConstraint()
            {
                enumType = ConstraintType.TwoLinears;
            }

            /// <summary>
            /// One-based attribute numbers, read on conversion as Attribute1 compared with
            /// Attribute2.
            /// </summary>
            public Int32 Attribute1 { get; set; }
            public Int32 Attribute2 { get; set; }
        }

        public class ConstraintListClass
        {
            /// <summary>
            /// Enabled is copied on its own, and every entry here is converted whether or not
            /// Enabled is set.
            /// </summary>
            public Constraint[] Constraints { get; set; }
            public bool Enabled { get; set; }
        }

        #endregion

        #region RespondentFilterListClass

        public class RespondentFilter
        {
            public Int32 Variable { get; set; }
            public RespondentFilterComparator Comparator { get; set; }
            public double CompareValue { get; set; }
        }

        /// <summary>
        /// Filters are converted whether or not Enabled is set, and each filter's Variable is
        /// passed on without change.
        /// </summary>
        public class RespondentFilterListClass
        {
            public RespondentFilter[] Filters { get; set; }
            public bool Enabled { get; set; }
        }

        #endregion

        #region PriorCovarianceMatrix

        /// <summary>
        /// Matrix is a jagged array of rows; ToProjectParams hands it on together with Enabled and
        /// does not check its shape.
        /// </summary>
        public class PriorCovarianceMatrixClass
        {
            public double[][] Matrix { get; set; }
            public bool Enabled { get; set; }
        }

        #endregion

        #region enums
        /// <summary>
        /// These local enums are mapped member by member onto the current model's enums of the same
        /// member names.
        /// </summary>
        public enum ConstraintComparator
        {
            LessThan,
            GreaterThan
        }

        public enum ConstraintType
        {
            Level,
            LinearZero,
            TwoLinears
        }

        public enum RespondentFilterComparator
        {
            Equal,
            NotEqual,
            GreaterThan,
            LessThan,
            GreaterThanOrEqual,
            LessThanOrEqual
        }

        public enum VariableCodingEnum
        {
            Effects,
            Dummy
        }

        #endregion

        /// <summary>
        /// Builds a new CBCHBProjectParams from these settings. A null array among those it reads
        /// throws, while an empty array simply adds nothing.
        /// </summary>
        public CBCHBProjectParams ToProjectParams()
        {
            CBCHBProjectParams ret = new CBCHBProjectParams();

            ret.CBCData.DataFileType = DataFileInfo.DataFileTypes.SingleCsvChoiceFile;
            ret.CBCData.DataFile = this.DataFile;

            ret.AttributeModel = new AttributeModel();

            // Attribute i here becomes attribute i of the model, and its coding method is written
            // at that same index.
            for (int i = 0; i < this.AttributeTable.Attributes.Length; i++)
            {
                var attr = new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute();
                attr.Label = this.AttributeTable.Attributes[i].Label;
                // Every attribute is set to numeric and non-price; only the stored rank order
                // carries over.
                attr.VariableType = BRASATEC.Data.Abstractions.VariableType.Numeric;
                attr.RankOrder = this.AttributeTable.Attributes[i].RankOrder;
                attr.IsPrice = false;

                // Levels keep their stored order, label and value.
                for (int j = 0; j < this.AttributeTable.Attributes[i].Levels.Length; j++)
                {
                    attr.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeLevel(
                            this.AttributeTable.Attributes[i].Levels[j].Label,
                            this.AttributeTable.Attributes[i].Levels[j].Value));

                }

                ret.AttributeModel.Add(attr);
                ret.AttributeModel.AttributeCodingMethods[i] = this.AttributeTable.Attributes[i].CodingMethod;
            }

            // Each stored interaction becomes one model interaction, in the same order.
            ret.AttributeModel.Interactions.AddRange(
                    this.AttributeTable.Interactions.Select(x =>
                            new BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeInteraction(x.Attribute1, x.Attribute2)));

            List<CbcChoiceTaskListItem> taskInfoList = new List<CbcChoiceTaskListItem>();
            foreach (var item in this.TaskList.Tasks)
                taskInfoList.Add(new CbcChoiceTaskListItem(item.TaskLabel, item.TaskType, item.IncludeTask));

            ret.CBCData.TaskInfoList = taskInfoList.ToArray();

            // Scalar settings go into the Value property of the matching setting objects on the
            // new instance.
            ret.NumBurnInIterations.Value = this.NumBurnInIterations;
            ret.NumSavedDraws.Value = this.NumSavedDraws;
            ret.SkipDraw.Value = this.SkipDraw;
            ret.SkipLog.Value = this.SkipLog;
            ret.SaveDraws.Value = this.SaveDraws;
            ret.TaskWeight.Value = this.TaskWeight;
            ret.EstimateNoneIfPresent.Value = this.EstimateNoneIfPresent;

            ret.ConstraintList.Enabled = this.ConstraintList.Enabled;

            // The switch covers every ConstraintType member, and CType follows the runtime type,
            // so each as-cast below yields the matching derived object.
            foreach (Constraint constraint in this.ConstraintList.Constraints)
            {
                switch (constraint.CType)
                {
                    case ConstraintType.Level:
                        {
                            var c = constraint as LevelConstraint;
                            // Attribute and level numbers in the saved file start at 1. The
                            // current model expects them to start at 0, so each is reduced by 1.
                            // The target reads the constraint as first level greater than second
                            // level, so LessThan is expressed by swapping the two levels.
                            bool lessThan = c.Comparator == ConstraintComparator.LessThan;
                            // Example: Attribute 3, Level1 2, Level2 4 with LessThan gives
                            // AddLevelConstraint(2, 3, 1); with GreaterThan the call is (2, 1, 3).
                            ret.ConstraintList.AddLevelConstraint(
                                c.Attribute - 1,
                                (lessThan ? c.Level2 : c.Level1) - 1,
                                (lessThan ? c.Level1 : c.Level2) - 1);
                        }
                        break;

                    case ConstraintType.LinearZero:
                        {
                            var c = constraint as LinearZeroConstraint;
                            // op starts at GreaterThan and keeps that value for any comparator
                            // outside the two named members.
                            var op = CbcConstraintComparator.GreaterThan;
                            switch (c.Comparator)
                            {
                                case ConstraintComparator.LessThan:
                                    op = CbcConstraintComparator.LessThan;
                                    break;
                                case ConstraintComparator.GreaterThan:
                                    op = CbcConstraintComparator.GreaterThan;
                                    break;
                            }

                            ret.ConstraintList.AddLinearZeroConstraint(
                                    c.Attribute - 1,
                                    op);
                        }
                        break;

                    case ConstraintType.TwoLinears:
                        {
                            var c = constraint as TwoLinearsConstraint;
                            var op = CbcConstraintComparator.GreaterThan;
                            switch (c.Comparator)
                            {
                                case ConstraintComparator.LessThan:
                                    op = CbcConstraintComparator.LessThan;
                                    break;
                                case ConstraintComparator.GreaterThan:
                                    op = CbcConstraintComparator.GreaterThan;
                                    break;
                            }

                            // Example: Attribute1 2, LessThan, Attribute2 5 gives
                            // AddTwoLinearsConstraint(1, LessThan, 4).
                            ret.ConstraintList.AddTwoLinearsConstraint(
                                    c.Attribute1 - 1,
                                    op,
                                    c.Attribute2 - 1);
                        }
                        break;
                }
            }

            ret.RespondentFilterList.Enabled = this.RespondentFilterList.Enabled;
            foreach (RespondentFilter respondentFilter in this.RespondentFilterList.Filters)
            {
                // Equal is the fallback for a value outside the six members; each named member
                // maps to the member of the same name.
                var op = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.Equal;
                switch (respondentFilter.Comparator)
                {
                    case RespondentFilterComparator.Equal:
                        op = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.Equal;
                        break;
                    case RespondentFilterComparator.NotEqual:
                        op = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.NotEqual;
                        break;
                    case RespondentFilterComparator.GreaterThan:
                        op = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.GreaterThan;
                        break;
                    case RespondentFilterComparator.LessThan:
                        op = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.LessThan;
                        break;
                    case RespondentFilterComparator.GreaterThanOrEqual:
                        op = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.GreaterThanOrEqual;
                        break;
                    case RespondentFilterComparator.LessThanOrEqual:
                        op = BRASATEC.Data.RespondentFilters.Abstractions.RespondentFilterComparator.LessThanOrEqual;
                        break;
                }

                // Only the comparator is translated; Variable and CompareValue go through
                // unchanged.
                ret.RespondentFilterList.AddRespondentFilter(
                        respondentFilter.Variable,
                        op,
                        respondentFilter.CompareValue);
            }

            // A value outside Effects and Dummy leaves ret.VariableCoding as the new object set
            // it.
            switch (this.VariableCoding)
            {
                case VariableCodingEnum.Effects:
                    ret.VariableCoding = VariableCodingMethod.Effects;
                    break;
                case VariableCodingEnum.Dummy:
                    ret.VariableCoding = VariableCodingMethod.Dummy;
                    break;
            }

            ret.PriorDegreesOfFreedom.Value = this.PriorDegreesOfFreedom;
            ret.PriorVariance.Value = this.PriorVariance;
            // The prior matrix and its flag are passed on together.
            ret.PriorCovarianceMatrix.Enabled = PriorCovarianceMatrix.Enabled;
            ret.PriorCovarianceMatrix.Matrix = PriorCovarianceMatrix.Matrix;
            ret.RandomSeed.Value = this.RandomSeed;
            ret.Notes = this.Notes;

            return ret;
        }
    }
}
