/*
 * Looks up variable specs by position or by ID, giving each spec's independent-variable index and
 * coding method. TwoLinearsConstraint checks ContainsVariableSpec before calling GetVariableSpec
 * by ID, then passes the index to IVariableInfo.GetVariableLabel.
 */
using System;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public interface IConstraintDataProvider
	{
		event EventHandler ModelChanged;

		int VariableSpecCount { get; }

		void GetVariableSpec(int idx, ref int iIndependentVariable, ref AttributeCodingMethod enumCoding);
		void GetVariableSpec(string id, ref int iIndependentVariable, ref AttributeCodingMethod enumCoding);

		string GetVariableSpecID(int idx);
		AttributeCodingMethod GetVariableSpecCoding(string id);

		bool ContainsVariableSpec(string id);

		bool IsConstantAvailable { get; }
	}
}
