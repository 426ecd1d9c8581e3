/*
 * Shows the constraints held by the IConstraintInfo in a multi-select list and lets the user add
 * them through AddConstraintForm or remove the selected ones. When the data provider reports a
 * model change, it drops constraints whose variables are gone or whose coding no longer suits the
 * constraint type. PopulateConstraints rebuilds the list in constraint order, so list position i
 * is always constraint index i, and removal depends on that. Initialize must run before the
 * toolbar buttons are used, because the handlers read the fields it sets.
 */
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.WinForms.Application;
using System.Windows.Forms;
using System;

namespace BRASATEC.Desktop.WinForms.HbReg.Data
{
	public partial class ConstraintView : UserControl
	{
		IConstraintInfo ConstraintInfo;
		IConstraintDataProvider DataProvider;
		IVariableInfo VariableInfo;
		IWinFormsApplicationSettings AppSettings;

		public event EventHandler OnlineHelpRequested;

		public ConstraintView()
		{
			InitializeComponent();
		}

		public void Initialize(IConstraintInfo constraints, IConstraintDataProvider dataprovider, IVariableInfo varinfo, IWinFormsApplicationSettings appsettings)
		{
			// Exceptions from setup or from the first population are caught and ignored, so fields
			// assigned before a throw keep their values.
			try
			{
				ConstraintInfo = constraints;
				DataProvider = dataprovider;
				DataProvider.ModelChanged += new EventHandler(DataProvider_ModelChanged);
				VariableInfo = varinfo;
				AppSettings = appsettings;

				this.PopulateConstraints();
			}
			catch { }
		}

		private void listBoxConstraints_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.tsbtRemove.Enabled = (this.listBoxConstraints.SelectedIndices.Count > 0);
		}

		private void tsbtAdd_Click(object sender, EventArgs e)
		{
			AddConstraintForm dlgConstraint = new AddConstraintForm();
			AppSettings.FormStateManager.Attach(dlgConstraint);
			dlgConstraint.Initialize(this.ConstraintInfo, this.DataProvider, this.VariableInfo);
			// The dialog raises ConstraintAdded while it is still open, and the list is rebuilt
			// each time.
			dlgConstraint.ConstraintAdded += new EventHandler(delegate (object o, EventArgs arg) { PopulateConstraints(); });
			dlgConstraint.ShowDialog();
		}

		private void tsbtRemove_Click(object sender, EventArgs e)
		{
			if (this.listBoxConstraints.SelectedIndices.Count > 0)
			{
				if (MessageBox.Show("Are you sure you want to remove the selected constraint(s)?", "Remove Constraints", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				// Removes from the highest selected index down, so each removal leaves the lower
				// indices still to be removed unchanged. With items 1 and 3 selected, 3 goes first
				// and then 1. The list box is not rebuilt until the loop ends, so SelectedIndices
				// stays stable during it.
				for (int i = this.listBoxConstraints.SelectedIndices.Count - 1; i >= 0; i--)
				{
					this.ConstraintInfo.RemoveConstraint(this.listBoxConstraints.SelectedIndices[i]);
				}

				this.PopulateConstraints();
			}
		}

		private void DataProvider_ModelChanged(object sender, EventArgs e)
		{
			// check constraints against variables
			bool boolRepopulate = false;
			// Walks backwards so that RemoveConstraint(i) only shifts constraints that have
			// already been checked.
			for (int i = this.ConstraintInfo.ConstraintCount - 1; i >= 0; i--)
			{
				bool boolRemove = false;

				Constraint constraint = this.ConstraintInfo.GetConstraint(i);

				// A part-worth constraint survives only if its variable still exists and is coded
				// Dummy or Effects. Any other coding removes it.
				if (constraint is PartWorthConstraint)
				{
					PartWorthConstraint pwcSource = constraint as PartWorthConstraint;
					if (!this.DataProvider.ContainsVariableSpec(pwcSource.Variable))
					{
						boolRemove = true;
					}
					else
					{
						switch (this.DataProvider.GetVariableSpecCoding(pwcSource.Variable))
						{
							case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Dummy:
							case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Effects:
								break;
							default:
								boolRemove = true;
								break;
						}
					}
				}
				else if (constraint is LinearZeroConstraint)
				{
					// A linear-zero constraint is removed if its variable is missing or is now
					// Dummy coded.
					LinearZeroConstraint lzcSource = constraint as LinearZeroConstraint;
					if (!this.DataProvider.ContainsVariableSpec(lzcSource.Variable))
					{
						boolRemove = true;
					}
					else if (this.DataProvider.GetVariableSpecCoding(lzcSource.Variable) == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Dummy)
					{
						boolRemove = true;
					}
				}
				else if (constraint is TwoLinearsConstraint)
				{
					// Both variables are checked, and either one being missing or Dummy coded
					// removes the constraint.
					TwoLinearsConstraint tlcSource = constraint as TwoLinearsConstraint;
					if (!this.DataProvider.ContainsVariableSpec(tlcSource.Variable1))
					{
						boolRemove = true;
					}
					else if (this.DataProvider.GetVariableSpecCoding(tlcSource.Variable1) == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Dummy)
					{
						boolRemove = true;
					}

					if (!this.DataProvider.ContainsVariableSpec(tlcSource.Variable2))
					{
						boolRemove = true;
					}
					else if (this.DataProvider.GetVariableSpecCoding(tlcSource.Variable2) == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Dummy)
					{
						boolRemove = true;
					}
				}

				if (boolRemove)
				{
					this.ConstraintInfo.RemoveConstraint(i);
					boolRepopulate = true;
				}
			}

			// repopulate if necessary
			if (boolRepopulate)
			{
				// The list is rebuilt only if at least one constraint was removed.
				PopulateConstraints();
			}
		}

		private void PopulateConstraints()
		{
			this.listBoxConstraints.Items.Clear();
			for (int i = 0; i < this.ConstraintInfo.ConstraintCount; i++)
			{
				Constraint constraint = this.ConstraintInfo.GetConstraint(i);
				this.listBoxConstraints.Items.Add(constraint.ToString(this.VariableInfo, DataProvider));
			}

			// Clearing the items drops the selection, so the Remove button state is refreshed
			// directly rather than waiting for a selection event.
			this.listBoxConstraints_SelectedIndexChanged(this, EventArgs.Empty);
		}

		private void ConstraintView_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				// F1 is reported to subscribers, if any, and marked handled.
				OnlineHelpRequested?.Invoke(this, EventArgs.Empty);
				e.Handled = true;
			}
		}
	}
}
