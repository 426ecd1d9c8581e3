/*
 * A variable with a label, a type and an ordered category list, serialized through Categories,
 * while the indexer and the counts are excluded from XML.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public enum HbRegVariableType
	{
		[Description("Independent (Categorical)")]
		Independent,
		[Description("Independent (Continuous)")]
		IndependentContinuous,
		[Description("Dependent")]
		Dependent
	}

	public class Variable
	{
		//Labels
		public string Label { get; set; }

		public HbRegVariableType VariableType { get; set; }

		// Property to Get & Set Categories
		public VariableCategory[] Categories
		{
			// Both accessors copy the array or list, but the category objects inside are shared,
			// so edits to a category show through.
			get => lstCategories.ToArray();

			set => lstCategories = new List<VariableCategory>(value);
		}

		private List<VariableCategory> lstCategories = new List<VariableCategory>();

		[XmlIgnore]
		public VariableCategory this[int iIndex]
		{
			get
			{
				return lstCategories[iIndex];
			}
			set
			{
				lstCategories[iIndex] = value;
			}
		}

		[XmlIgnore]
		public int CategoryCount { get { return lstCategories.Count; } }

		/// <summary>
		/// True once any category value is non-zero; no categories or all zeros give false.
		/// </summary>
		[XmlIgnore]
		public bool CategoryValuesInitialized
		{
			get
			{
				for (var i = 0; i < CategoryCount; i++)
				{
					if (this[i].Value != 0.00)
					{
						return true;
					}
				}

				return false;
			}
		}

		//Constructor for different configurations of the Variable class
		public Variable()
		{
			// Starts with an empty label, Independent type and no categories.
			Label = string.Empty;
			VariableType = HbRegVariableType.Independent;
		}

		public Variable(string strLabel, HbRegVariableType enumVarType)
		{
			Label = strLabel;
			VariableType = enumVarType;
		}

		public Variable(string strLabel, HbRegVariableType enumVarType, List<VariableCategory> lstCategories)
		{
			Label = strLabel;
			VariableType = enumVarType;

			// Keeps the caller's list itself, so later changes to that list show up here.
			this.lstCategories = lstCategories;
		}

		public void AddCategory(VariableCategory cat)
		{
			lstCategories.Add(cat);
		}

		public void RemoveCategory(int iIndex)
		{
			lstCategories.RemoveAt(iIndex);
		}

		public void RemoveAllCategories()
		{
			lstCategories.Clear();
		}
	}
}
