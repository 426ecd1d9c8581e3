/*
 * Constrains a single variable to be greater than or less than zero, and renders that rule as text
 * using the variable's label.
 */
using System;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
    public class LinearZeroConstraint : Constraint
    {
        #region Properties
        public string Variable { get; set; }
        #endregion

        #region Methods
        public LinearZeroConstraint()
        {
            // Comparator is left at its default value and has to be set by the caller.
            Type = ConstraintType.LinearZero;
        }

        /// <summary>This method converts the constraint to a text string for display</summary>
        /// <returns>Human-readable string</returns>
        public override string ToString(IVariableInfo varinfo, IConstraintDataProvider provider)
        {
            string strLabel = "(no label)";

            // Without a spec for the variable the label stays "(no label)". With a spec, the
            // spec's index selects the label.
            if (provider.ContainsVariableSpec(this.Variable))
            {
                int varIndex = -1;
                AttributeCodingMethod method = AttributeCodingMethod.Categorical;

                provider.GetVariableSpec(this.Variable, ref varIndex, ref method);

                strLabel = varinfo.GetVariableLabel(varIndex);
            }

            // A variable equal to the empty Guid string is shown as "Constant", overriding any
            // label found above.
            if (this.Variable == Guid.Empty.ToString())
                strLabel = "Constant";

            // Only GreaterThan and LessThan can be rendered; any other comparator throws.
            if (this.Comparator == ConstraintComparator.GreaterThan)
                return string.Format("'{0}' should be greater than zero", strLabel);
            else if (this.Comparator == ConstraintComparator.LessThan)
                return string.Format("'{0}' should be less than zero", strLabel);
            else
                throw new Exception("how did we get here?");
        }
        #endregion
    }
}
