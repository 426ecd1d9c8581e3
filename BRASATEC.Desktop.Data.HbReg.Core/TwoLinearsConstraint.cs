/*
 * Constraint that orders two variables identified by spec ID, and renders itself as a preference
 * sentence using labels from the provider and the variable info.
 */
using System;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public class TwoLinearsConstraint : Constraint
	{
		public string Variable1 { get; set; }
		public string Variable2 { get; set; }

		public TwoLinearsConstraint()
		{
			Type = ConstraintType.TwoLinears;
		}

		/// <summary>
		/// An ID the provider doesn't know gives an empty label, and a label index out of range
		/// makes GetVariableLabel throw ArgumentException.
		/// </summary>
		public override string ToString(IVariableInfo varinfo, IConstraintDataProvider provider)
		{
			// check the first variable
			string strVar1 = string.Empty;
			if (provider.ContainsVariableSpec(Variable1))
			{
				int iVarIndex = -1;
				AttributeCodingMethod enumCoding = AttributeCodingMethod.Categorical;
				provider.GetVariableSpec(Variable1, ref iVarIndex, ref enumCoding);
				strVar1 = varinfo.GetVariableLabel(iVarIndex);
			}

			// check the second variable
			string strVar2 = string.Empty;
			if (provider.ContainsVariableSpec(Variable2))
			{
				int iVarIndex = -1;
				AttributeCodingMethod enumCoding = AttributeCodingMethod.Categorical;
				provider.GetVariableSpec(Variable2, ref iVarIndex, ref enumCoding);
				strVar2 = varinfo.GetVariableLabel(iVarIndex);
			}

			// check for a constant
			if (string.Compare(Variable1, Guid.Empty.ToString()) == 0)
			{
				// Runs after the lookups, so an ID equal to Guid.Empty's string form shows as
				// Constant whatever the provider returned.
				strVar1 = "Constant";
			}
			if (string.Compare(Variable2, Guid.Empty.ToString()) == 0)
			{
				strVar2 = "Constant";
			}

			// construct the string
			if (Comparator == ConstraintComparator.GreaterThan)
			{
				// GreaterThan names Variable1 first; with labels Price and Brand this gives Prefer
				// 'Price' to 'Brand'.
				return string.Format("Prefer '{0}' to '{1}'", strVar1, strVar2);
			}
			else if (Comparator == ConstraintComparator.LessThan)
			{
				// LessThan swaps the order, giving Prefer 'Brand' to 'Price' for the same pair.
				return string.Format("Prefer '{0}' to '{1}'", strVar2, strVar1);
			}
			else
			{
				// Reached only for a comparator value outside the two named members.
				throw new Exception("how did we get here?");
			}
		}
	}
}
