/*
 * Indexed variables, each with a label, a HbRegVariableType and a list of labelled, valued
 * categories, addressed by variable index and category index. Label and type changes are announced
 * through the two events. VariableTable implements this interface and raises those events only
 * when the stored value actually changes.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public interface IVariableInfo
	{
		event EventHandler VariableLabelChanged;
		event VariableTypeChangedHandler VariableTypeChanged;

		int VariableCount { get; }

		string GetVariableLabel(int iVar);
		IList<string> GetVariableLabels();
		/// <summary>
		/// In VariableTable, returns -1 when no label matches and the lowest index when several
		/// match.
		/// </summary>
		int GetVariableIndex(string strLabel);
		bool SetVariableLabel(int iVar, string strLabel);

		string GetVariableInfoString(int iVar);
		HbRegVariableType GetVariableType(int iVar);
		bool SetVariableType(int iVar, HbRegVariableType type);

		/// <summary>
		/// Indices of the variables whose type is Dependent.
		/// </summary>
		IEnumerable<int> DependentVariables { get; }

		bool AddVariable(Variable var);
		bool AddVariable(string strLabel, HbRegVariableType enumVarType);
		bool RemoveVariable(int iVar);

		bool SetVariableTable(VariableTable table);

		int GetVariableCategoryCount(int iVar);
		string GetVariableCategoryLabel(int iVar, int iCat);
		IList<string> GetVariableCategoryLabels(int iVar);
		bool SetVariableCategoryLabel(int iVar, int iCat, string strLabel);
		double GetVariableCategoryValue(int iVar, int iCat);
		IList<double> GetVariableCategoryValues(int iVar);
		bool SetVariableCategoryValue(int iVar, int iCat, double dValue);
		bool AddVariableCategory(int iVar, string strLabel, double dValue);
		bool RemoveVariableCategory(int iVar, int iCat);
	}
}
