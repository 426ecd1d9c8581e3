/*
 * Keeps the ordered list of variables behind IVariableInfo, validates indices, raises label and
 * type change events, tracks a dirty flag and reports configuration errors. Every mutator calls
 * SetDirty after a change and returns the table-wide dirty flag, not whether that particular call
 * changed anything. The list is serialized through Variables, and the other members are excluded
 * from XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
	/// <summary>
	/// Receives the variable index and its new type; no sender is passed.
	/// </summary>
	public delegate void VariableTypeChangedHandler(int iVariable, HbRegVariableType enumType);

	public class VariableTable : IVariableInfo, ISupportDirtyEvents, ISupportErrorQueries
	{
		private event EventHandler eventVariableLabelChanged;

		public event EventHandler VariableLabelChanged
		{
			// A handler that is already subscribed is not added again, so each handler runs at
			// most once per change.
			add
			{
				if (eventVariableLabelChanged == null || !eventVariableLabelChanged.GetInvocationList().Contains(value))
				{
					eventVariableLabelChanged += value;
				}
			}
			remove
			{
				eventVariableLabelChanged -= value;
			}
		}

		private event VariableTypeChangedHandler eventVariableTypeChanged;

		public event VariableTypeChangedHandler VariableTypeChanged
		{
			// Same duplicate check as VariableLabelChanged.
			add
			{
				if (eventVariableTypeChanged == null || !eventVariableTypeChanged.GetInvocationList().Contains(value))
				{
					eventVariableTypeChanged += value;
				}
			}
			remove
			{
				eventVariableTypeChanged -= value;
			}
		}

		[XmlElement("Variable")]
		public Variable[] Variables
		{
			get { return lstVariables.ToArray(); }
			// Clears the current list in place before replacing it with a copy. A null value
			// leaves the table empty, and a list shared through SetVariableTable is emptied as
			// well.
			set
			{
				lstVariables.Clear();
				if (value != null)
				{
					lstVariables = new List<Variable>(value);
				}
			}
		}

		private bool bIsDirty;

		protected List<Variable> lstVariables = new List<Variable>();

		[XmlIgnore]
		public Variable this[int iIdx]
		{
			get
			{
				return lstVariables[iIdx];
			}
			set
			{
				lstVariables[iIdx] = value;
			}
		}

		[XmlIgnore]
		public int VariableCount { get { return lstVariables.Count; } }

		[XmlIgnore]
		public bool VariableCategoryValuesInitialized
		{
			// Throws if only some variables have non-zero category values. For example, 1 of 3
			// initialized throws, 0 of 3 gives false, 3 of 3 gives true, and an empty table gives
			// false.
			get
			{
				int numInitialized = 0;
				for (int i = 0; i < lstVariables.Count; ++i)
				{
					if (this[i].CategoryValuesInitialized)
					{
						numInitialized++;
					}
				}

				if (numInitialized != 0 && numInitialized != lstVariables.Count)
				{
					throw new Exception("Some variables have initialized category values while others do not.");
				}

				return numInitialized > 0;
			}
		}

		[XmlIgnore]
		public bool VariableLabelsInitialized
		{
			// Same all-or-none rule as VariableCategoryValuesInitialized, counting labels that are
			// non-null and non-empty.
			get
			{
				int numInitialized = 0;
				for (int i = 0; i < lstVariables.Count; ++i)
				{
					if (this[i].Label != null && this[i].Label.Length > 0)
					{
						numInitialized++;
					}
				}

				if (numInitialized != 0 && numInitialized != lstVariables.Count)
				{
					throw new Exception("Some variables have initialized labels while others do not.");
				}

				return numInitialized > 0;
			}
		}

		public VariableTable()
		{
		}

		public string GetVariableLabel(int iVar)
		{
			if (iVar < 0 || iVar >= VariableCount)
			{
				throw new ArgumentException();
			}

			return lstVariables[iVar].Label;
		}

		public IList<string> GetVariableLabels()
		{
			return
				lstVariables.Select(v => v.Label).AsArray();
		}

		public int GetVariableIndex(string strLabel)
		{
			// First throws when nothing matches, and the catch turns that into -1; with duplicate
			// labels the lowest index wins.
			try
			{
				return
					lstVariables
						.Select((v, i) => new { Label = v.Label, Index = i })
						.First(x => x.Label == strLabel).Index;
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Compares and stores the trimmed label, so edits that differ only in padding don't raise
		/// the event; a null label throws at Trim.
		/// </summary>
		public bool SetVariableLabel(int iVar, string strLabel)
		{
			// Validate input.
			if (iVar < 0 || iVar >= VariableCount)
			{
				throw new ArgumentException();
			}

			// Set the value.
			if (strLabel.Trim() != lstVariables[iVar].Label)
			{
				lstVariables[iVar].Label = strLabel.Trim();

				SetDirty();

				if (eventVariableLabelChanged != null)
				{
					eventVariableLabelChanged(this, EventArgs.Empty);
				}
			}

			return bIsDirty;
		}

		public string GetVariableInfoString(int iVar)
		{
			// Validate input.
			if (iVar < 0 || iVar >= VariableCount)
			{
				throw new ArgumentException();
			}

			string strLabel = lstVariables[iVar].Label;

			// Gives the label followed by the type's description in brackets, adding the category
			// count for Independent and Dependent variables.
			switch (lstVariables[iVar].VariableType)
			{
				case HbRegVariableType.Independent:
				case HbRegVariableType.Dependent:
					return $@"{strLabel} [{lstVariables[iVar].VariableType.ToDescription()}, {GetVariableCategoryCount(iVar)} categories]";

				case HbRegVariableType.IndependentContinuous:
					return $@"{strLabel} [{lstVariables[iVar].VariableType.ToDescription()}]";

				default:
					throw new System.Exception("The attribute coding method is invalid.");
			}
		}

		public HbRegVariableType GetVariableType(int iVar)
		{
			// Validate input.
			if (iVar < 0 || iVar >= VariableCount)
			{
				throw new ArgumentException();
			}

			return lstVariables[iVar].VariableType;
		}

		public bool SetVariableType(int iVar, HbRegVariableType type)
		{
			// Validate input.
			if (iVar < 0 || iVar >= VariableCount)
			{
				throw new ArgumentException();
			}

			// Set the flag.
			if (type != lstVariables[iVar].VariableType)
			{
				lstVariables[iVar].VariableType = type;

				SetDirty();

				// Handlers run only when the type actually changes.
				if (eventVariableTypeChanged != null)
				{
					eventVariableTypeChanged(iVar, type);
				}
			}

			return bIsDirty;
		}

		public IEnumerable<int> DependentVariables
		{
			get
			{
				// Evaluated lazily, so the indices reflect the list at the time of enumeration.
				return
					lstVariables
						.Select((v, i) => new { Var = v, Index = i })
						.Where(x => x.Var.VariableType == HbRegVariableType.Dependent).Select(x => x.Index);
			}
		}

		/// <summary>
		/// Appends at the end with no null or duplicate check.
		/// </summary>
		public bool AddVariable(Variable var)
		{
			// Add the variable.
			lstVariables.Add(var);

			SetDirty();
			return bIsDirty;
		}

		public bool AddVariable(string strLabel, HbRegVariableType enumVarType)
		{
			// Add the variable.
			return AddVariable(new Variable(strLabel, enumVarType));
		}

		/// <summary>
		/// Later variables shift down by one, so any index held from before, such as one from
		/// DependentVariables, goes stale.
		/// </summary>
		public bool RemoveVariable(int iVar)
		{
			// Validate input.
			if (iVar < 0 || iVar >= VariableCount)
			{
				throw new ArgumentException();
			}

			// Remove the variable.
			lstVariables.RemoveAt(iVar);

			SetDirty();
			return bIsDirty;
		}

		public bool SetVariableTable(VariableTable table)
		{
			if (table != null)
			{
				// Shares the other table's list rather than copying it, so edits through either
				// table affect both; a null table changes nothing.
				lstVariables = table.lstVariables;

				SetDirty();
			}

			return bIsDirty;
		}

		/// <summary>
		/// These getters don't validate, so out-of-range indices throw from the List indexer.
		/// </summary>
		public int GetVariableCategoryCount(int iVar)
		{
			return lstVariables[iVar].CategoryCount;
		}

		public string GetVariableCategoryLabel(int iVar, int iCat)
		{
			return lstVariables[iVar][iCat].Label;
		}

		public IList<string> GetVariableCategoryLabels(int iVar)
		{
			return
				lstVariables[iVar].Categories.Select(c => c.Label).AsArray();
		}

		public bool SetVariableCategoryLabel(int iVar, int iCat, string strLabel)
		{
			// Validate input.
			if (iVar < 0 || iVar >= VariableCount)
			{
				throw new ArgumentException();
			}
			if (iCat < 0 || iCat >= lstVariables[iVar].CategoryCount)
			{
				throw new ArgumentException();
			}

			// Set the value.
			if (strLabel.Trim() != lstVariables[iVar][iCat].Label)
			{
				lstVariables[iVar][iCat].Label = strLabel.Trim();

				SetDirty();
			}

			return bIsDirty;
		}

		public double GetVariableCategoryValue(int iVar, int iCat)
		{
			return lstVariables[iVar][iCat].Value;
		}

		public IList<double> GetVariableCategoryValues(int iVar)
		{
			return
				lstVariables[iVar].Categories.Select(c => c.Value).AsArray();
		}

		/// <summary>
		/// An exact double comparison decides whether the value changed.
		/// </summary>
		public bool SetVariableCategoryValue(int iVar, int iCat, double dValue)
		{
			// Validate input.
			if (iVar < 0 || iVar >= VariableCount)
			{
				throw new ArgumentException();
			}
			if (iCat < 0 || iCat >= lstVariables[iVar].CategoryCount)
			{
				throw new ArgumentException();
			}

			// Set the value.
			if (dValue != lstVariables[iVar][iCat].Value)
			{
				lstVariables[iVar][iCat].Value = dValue;

				SetDirty();
			}

			return bIsDirty;
		}

		/// <summary>
		/// Appends without checking for a duplicate label or value.
		/// </summary>
		public bool AddVariableCategory(int iVar, string strLabel, double dValue)
		{
			// Validate input.
			if (iVar < 0 || iVar >= VariableCount)
			{
				throw new ArgumentException();
			}

			// Add the category.
			lstVariables[iVar].AddCategory(new VariableCategory
			{
				Label = strLabel,
				Value = dValue
			});

			SetDirty();
			return bIsDirty;
		}

		public bool RemoveVariableCategory(int iVar, int iCat)
		{
			// Validate input.
			if (iVar < 0 || iVar >= VariableCount)
			{
				throw new ArgumentException();
			}
			if (iCat < 0 || iCat >= lstVariables[iVar].CategoryCount)
			{
				throw new ArgumentException();
			}

			// Remove the category.
			lstVariables[iVar].RemoveCategory(iCat);

			SetDirty();
			return bIsDirty;
		}

		#region Events

		public event DirtyEventHandler DirtyChanged;

		#endregion

		#region Methods

		[XmlIgnore]
		public bool IsDirty { get { return bIsDirty; } }

		/// <summary>
		/// Always raises DirtyChanged with Dirty, even if the table was already dirty.
		/// </summary>
		public void SetDirty()
		{
			bIsDirty = true;

			DirtyChanged?.Invoke(this, bIsDirty ? Application.Abstractions.DirtyEventArgs.Dirty : Application.Abstractions.DirtyEventArgs.NotDirty);
		}

		public void ClearDirty()
		{
			// Raises DirtyChanged with NotDirty.
			bIsDirty = false;

			DirtyChanged?.Invoke(this, bIsDirty ? Application.Abstractions.DirtyEventArgs.Dirty : Application.Abstractions.DirtyEventArgs.NotDirty);
		}

		#endregion

		public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> query = null)
		{
			var results = new ErrorQueryResultList();

			// An empty table is one fatal error. Otherwise only Independent variables are checked,
			// each needing at least two categories, and the other types add nothing.
			if (VariableCount == 0)
			{
				results.Add(ErrorQueryResultType.FatalError, $"Error: There are no defined variables.");
			}
			else
			{
				foreach (var v in Variables)
				{
					switch (v.VariableType)
					{
						case HbRegVariableType.Independent:
							{
								if (v.CategoryCount < 2)
								{
									results.Add(ErrorQueryResultType.FatalError, $"Error: '{v.Label}' [Categorical] requires at least two categories to be defined.");
								}
							}
							break;
					}
				}
			}

			return results;
		}

	}
}
