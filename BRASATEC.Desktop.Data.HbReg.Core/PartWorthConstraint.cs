/*
 * Constrains one categorical variable so that Category1 is preferred to Category2, and renders
 * that rule using the variable and category labels.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
    public class PartWorthConstraint : Constraint
    {
        #region Properties
        public string Variable { get; set; }
        public int Category1 { get; set; }
        public int Category2 { get; set; }
        #endregion

        #region Methods
        public PartWorthConstraint()
        {
            Type = ConstraintType.PartWorth;
            // Defaults to GreaterThan, although ToString does not read the comparator.
            Comparator = ConstraintComparator.GreaterThan;
        }

        /// <summary>This method converts the constraint to a text string for display</summary>
        /// <returns>Human-readable string</returns>
        public override string ToString(IVariableInfo varinfo, IConstraintDataProvider provider)
        {
            string strLabel = "(no label)";
            string strCat1Label = "(no label)";
            string strCat2Label = "(no label)";

            // If the provider has no spec for the variable, all three labels stay "(no label)".
            if (provider.ContainsVariableSpec(this.Variable))
            {
                int varIndex = -1;
                AttributeCodingMethod method = AttributeCodingMethod.Categorical;

                // The index from the spec selects the variable label and both category labels.
                provider.GetVariableSpec(this.Variable, ref varIndex, ref method);

                strLabel = varinfo.GetVariableLabel(varIndex);
                strCat1Label = varinfo.GetVariableCategoryLabel(varIndex, this.Category1);
                strCat2Label = varinfo.GetVariableCategoryLabel(varIndex, this.Category2);
            }

            // Example output: 'Price': Prefer 'Low' to 'High'.
            return string.Format("'{0}': Prefer '{1}' to '{2}'", strLabel, strCat1Label, strCat2Label);
        }
        #endregion
    }
}
