/*
 * Edits a cluster project's ensemble settings: group-count bounds, standardize and center options,
 * random seed, a custom ensemble file, and the list of ensemble runs. Every handler calls into
 * _project, so Initialize must run before the user edits anything. Each handler sends the
 * control's value to a project setter, ORs the returned flag into _isDirty and raises
 * DirtyChanged. The run list is never edited in place for good: after each add, edit or remove it
 * is rebuilt from the project by PopulateEnsembleRuns.
 */
using System;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
	using Desktop.Application.Abstractions;
	using Desktop.Data.Cluster.Project;

	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public partial class EnsembleSettingsView : UserControl
	{
		/// <summary>
		/// Raised after every edit. It carries Dirty once any project setter has reported a change;
		/// _isDirty is only ever ORed, so it never returns to NotDirty here.
		/// </summary>
		public event DirtyEventHandler DirtyChanged;

		/// <summary>
		/// Set by Initialize; every read and write of settings and runs goes through it.
		/// </summary>
		private IClusterProject _project;

		private bool _isDirty;
		/// <summary>
		/// These are passed by ref to the project getters in Initialize, so the project can supply
		/// them; RestoreDefaults_Click reads them back.
		/// </summary>
		private bool _defaultStandardize = true;
		private bool _defaultCenter = true;
		private bool _defaultUseCustomEnsembleFile;

		/// <summary>
		/// Last choices made in the add or edit dialog, used to prefill the next Add. They start at
		/// 2 groups, average linkage and the zero value of each other enum.
		/// </summary>
		private int _runNumGroups = 2;
		private ClusterMethod _runClusterMethod;
		private StartingStrategy _runStartingStrategy;
		private HierarchicalLinkageMethod _runHierarchicalLinkageMethod =
			HierarchicalLinkageMethod.LINKAGE_AVERAGE;

		/// <summary>
		/// Initializes a new instance of the EnsembleSettingsView class.
		/// </summary>
		public EnsembleSettingsView()
		{
			InitializeComponent();
		}

		public void Initialize(IClusterProject project)
		{
			_project = project;

			// The four locals are reused for all three integer settings; each getter overwrites
			// them by ref before they are passed on as doubles.
			int iValue = 0;
			int iDefault = 0;
			int iMin = 0;
			int iMax = 0;

			// Minimum Num Groups
			_project.GetMinGroups(ref iValue, ref iDefault, ref iMin, ref iMax);
			// Setting the text fires MinGroups_TextChanged, which writes the value back to the
			// project before the new default and bounds are stored.
			SetTextBoxExtenderProperties(this.textBoxMinGroups, iValue, iDefault, iMin, iMax);

			// Maximum Num Groups
			_project.GetMaxGroups(ref iValue, ref iDefault, ref iMin, ref iMax);
			SetTextBoxExtenderProperties(this.textBoxMaxGroups, iValue, iDefault, iMin, iMax);

			// Standardize
			bool bValue = false;
			_project.GetStandardize(ref bValue, ref _defaultStandardize);
			// Assigning Checked raises CheckedChanged only when the value changes; when it does,
			// the handler writes the value back to the project.
			ckStandardize.Checked = bValue;

			// Center cases
			_project.GetCenter(ref bValue, ref _defaultCenter);
			ckCenter.Checked = bValue;

			// Use Custom Ensemble File
			_project.GetUseCustomEnsembleFile(ref bValue, ref _defaultUseCustomEnsembleFile);
			ckCustomEnsemble.Checked = bValue;
			// The checkbox chooses between a file path and the editable run list, so only one side
			// is enabled. This repeats the handler's logic because no event fires if Checked was
			// already equal to the project value.
			this.txtCustomEnsemble.Enabled = this.ckCustomEnsemble.Checked;
			this.btBrowseCustomEnsemble.Enabled = this.ckCustomEnsemble.Checked;
			this.lvEnsemble.Enabled = !this.ckCustomEnsemble.Checked;
			this.btAdd.Enabled = !this.ckCustomEnsemble.Checked;
			this.btRemove.Enabled = !this.ckCustomEnsemble.Checked;
			// Fires CustomEnsemble_TextChanged, which stores the path back in the project.
			this.txtCustomEnsemble.Text = _project.GetCustomEnsembleFile();

			PopulateEnsembleRuns();

			// Random Seed
			_project.GetRandomSeed(ref iValue, ref iDefault, ref iMin, ref iMax);
			SetTextBoxExtenderProperties(this.textBoxRandomSeed, iValue, iDefault, iMin, iMax);
		}

		/// <summary>
		/// Restores the view to its default settings.
		/// </summary>
		private void RestoreDefaults_Click(object sender, EventArgs e)
		{
			// Defaults are applied through the controls, so each control's change handler updates
			// the project and raises DirtyChanged. The numeric defaults come from the extender,
			// which Initialize filled from the project.
			if (MessageBox.Show("Restoring the default settings will replace your current settings.  " +
				"Do you want to continue?", "Restore Defaults", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Min Groups
				SetTextBoxString(textBoxMinGroups, numericTextBoxExtender[textBoxMinGroups].Default);

				// Max Groups
				SetTextBoxString(textBoxMaxGroups, numericTextBoxExtender[textBoxMaxGroups].Default);

				// Standardize
				ckStandardize.Checked = _defaultStandardize;

				// Center
				ckCenter.Checked = _defaultCenter;

				// Custom Ensemble
				ckCustomEnsemble.Checked = _defaultUseCustomEnsembleFile;

				// Random Seed
				SetTextBoxString(textBoxRandomSeed, numericTextBoxExtender[textBoxRandomSeed].Default);
			}
		}

		private void MinGroups_TextChanged(object sender, EventArgs e)
		{
			// A false result never clears _isDirty; only a true one changes it.
			_isDirty |= _project.SetMinGroups(Convert.ToInt32(textBoxMinGroups.Text));
			FireDirtyChanged();
		}

		private void MaxGroups_TextChanged(object sender, EventArgs e)
		{
			_isDirty |= _project.SetMaxGroups(Convert.ToInt32(textBoxMaxGroups.Text));
			FireDirtyChanged();
		}

		private void Standardize_CheckedChanged(object sender, EventArgs e)
		{
			_isDirty |= _project.SetStandardize(ckStandardize.Checked);
			FireDirtyChanged();
		}

		private void Center_CheckedChanged(object sender, EventArgs e)
		{
			_isDirty |= _project.SetCenter(ckCenter.Checked);
			FireDirtyChanged();
		}

		private void CustomEnsemble_CheckedChanged(object sender, EventArgs e)
		{
			_isDirty |= _project.SetUseCustomEnsembleFile(ckCustomEnsemble.Checked);

			// The same mutual enabling as in Initialize, so the file path and the run list are
			// never editable together.
			this.txtCustomEnsemble.Enabled = this.ckCustomEnsemble.Checked;
			this.btBrowseCustomEnsemble.Enabled = this.ckCustomEnsemble.Checked;
			this.lvEnsemble.Enabled = !this.ckCustomEnsemble.Checked;
			this.btAdd.Enabled = !this.ckCustomEnsemble.Checked;
			this.btRemove.Enabled = !this.ckCustomEnsemble.Checked;

			FireDirtyChanged();
		}

		private void CustomEnsemble_TextChanged(object sender, EventArgs e)
		{
			_isDirty |= _project.SetCustomEnsembleFile(this.txtCustomEnsemble.Text);
			FireDirtyChanged();
		}

		private void BrowseCustomEnsemble_Click(object sender, EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			// The dialog opens in the project's folder. RestoreDirectory puts the working
			// directory back after it closes.
			ofd.Filter = ClusterProjectInfo.DataFileFilter;
			ofd.InitialDirectory = _project.GetProjectPath();
			ofd.RestoreDirectory = true;
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				// Assigning the text triggers CustomEnsemble_TextChanged, which stores the chosen
				// path.
				this.txtCustomEnsemble.Text = ofd.FileName;
			}
		}

		private void Ensemble_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Rows are added in run order, so a row index is used directly as the project's run
			// index.
			this.btRemove.Enabled = (this.lvEnsemble.SelectedIndices.Count >= 1);
		}

		private void Ensemble_DoubleClick(object sender, EventArgs e)
		{
			// change the setting
			if (this.lvEnsemble.SelectedIndices.Count == 1)
			{
				int index = this.lvEnsemble.SelectedIndices[0];
				ClusterMethod method = _project.GetEnsembleRunMethod(index);
				int numGroups = 0;
				// The getter fills only the field that matches the run's method; the other keeps
				// this default and still prefills the dialog.
				StartingStrategy startStrategy = StartingStrategy.STARTING_STRATEGY_DISTANCE;
				HierarchicalLinkageMethod linkage = HierarchicalLinkageMethod.LINKAGE_AVERAGE;
				if (method == ClusterMethod.CLUSTER_METHOD_KMEANS)
				{
					_project.GetEnsembleRunInfo(index, ref numGroups, ref startStrategy);
				}
				else if (method == ClusterMethod.CLUSTER_METHOD_HIERARCHICAL)
				{
					_project.GetEnsembleRunInfo(index, ref numGroups, ref linkage);
				}

				AddEnsembleRunForm form = new AddEnsembleRunForm();
				form.ButtonText = "Edit";
				form.NumGroups = numGroups;
				form.Method = method;
				form.StartStrategy = startStrategy;
				form.Linkage = linkage;

				// The overload called, with a StartingStrategy or a linkage argument, follows the
				// method chosen in the dialog; any other method writes nothing to the project.
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					if (form.Method == ClusterMethod.CLUSTER_METHOD_KMEANS)
					{
						_isDirty |= _project.SetEnsembleRunInfo(index, form.NumGroups, form.StartStrategy);
					}
					else if (form.Method == ClusterMethod.CLUSTER_METHOD_HIERARCHICAL)
					{
						_isDirty |= _project.SetEnsembleRunInfo(index, form.NumGroups, form.Linkage);
					}
					// The edited choices also prefill the next Add dialog.
					_runNumGroups = form.NumGroups;
					_runClusterMethod = form.Method;
					_runStartingStrategy = form.StartStrategy;
					_runHierarchicalLinkageMethod = form.Linkage;

					FireDirtyChanged();
					PopulateEnsembleRuns();
				}
			}
		}

		private void Add_Click(object sender, EventArgs e)
		{
			AddEnsembleRunForm form = new AddEnsembleRunForm();
			form.ButtonText = "Add";
			form.NumGroups = _runNumGroups;
			form.Method = _runClusterMethod;
			form.StartStrategy = _runStartingStrategy;
			form.Linkage = _runHierarchicalLinkageMethod;

			if (form.ShowDialog(this) == DialogResult.OK)
			{
				if (form.Method == ClusterMethod.CLUSTER_METHOD_KMEANS)
				{
					_isDirty |= _project.AddEnsembleRun(form.NumGroups, form.StartStrategy);
				}
				else if (form.Method == ClusterMethod.CLUSTER_METHOD_HIERARCHICAL)
				{
					_isDirty |= _project.AddEnsembleRun(form.NumGroups, form.Linkage);
				}
				_runNumGroups = form.NumGroups;
				_runClusterMethod = form.Method;
				_runStartingStrategy = form.StartStrategy;
				_runHierarchicalLinkageMethod = form.Linkage;

				FireDirtyChanged();
				PopulateEnsembleRuns();
			}
		}

		private void Remove_Click(object sender, EventArgs e)
		{
			if (this.lvEnsemble.SelectedIndices.Count >= 1)
			{
				if (MessageBox.Show("Are you sure you want to remove the selected run(s)?", "Remove Ensemble Run",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				// Runs are removed from the highest selected index down, so earlier indexes stay
				// valid. With rows 1 and 3 selected, run 3 goes first, then run 1. Each RemoveAt
				// also drops that entry from SelectedIndices, leaving the lower entries at their
				// positions.
				for (int i = this.lvEnsemble.SelectedIndices.Count - 1; i >= 0; i--)
				{
					_isDirty |= _project.RemoveEnsembleRun(this.lvEnsemble.SelectedIndices[i]);
					this.lvEnsemble.Items.RemoveAt(this.lvEnsemble.SelectedIndices[i]);
				}

				FireDirtyChanged();
				// The list is rebuilt from the project afterwards, so the rows match the remaining
				// runs.
				PopulateEnsembleRuns();
			}
		}

		private void RandomSeed_TextChanged(object sender, EventArgs e)
		{
			_isDirty |= _project.SetRandomSeed(Convert.ToInt32(textBoxRandomSeed.Text));
			FireDirtyChanged();
		}

		private void SetTextBoxString(TextBox box, double dValue)
		{
			// Uses the current culture. When the extender allows decimals and the text has no
			// separator, "0" is appended: 5 becomes "5.0" under a culture whose separator is a
			// dot. Boxes with AllowDecimal false keep "5".
			box.Text = dValue.ToString();

			if ((numericTextBoxExtender[box].AllowDecimal) && (box.Text.IndexOf(
				System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) == -1))
			{
				box.Text += (System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "0");
			}
		}

		/// <summary>
		/// The text is set first, so its TextChanged handler runs before the new default and bounds
		/// are stored.
		/// </summary>
		private void SetTextBoxExtenderProperties(TextBox box, Double dValue, Double dDefault, Double dMin, Double dMax)
		{
			this.SetTextBoxString(box, dValue);
			this.numericTextBoxExtender[box].Default = dDefault;
			this.numericTextBoxExtender[box].Min = dMin;
			this.numericTextBoxExtender[box].Max = dMax;
		}

		private void FireDirtyChanged()
		{
			if (DirtyChanged != null)
			{
				// Sends the accumulated flag, not whether this particular edit changed anything.
				DirtyChanged(this, _isDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
			}
		}

		private void PopulateEnsembleRuns()
		{
			// Rows are rebuilt in run order, with the method label and the group count as a second
			// column. Runs whose method is neither k-means nor hierarchical get no row.
			this.lvEnsemble.Items.Clear();

			int numRuns = _project.GetNumEnsembleRuns();
			for (int i = 0; i < numRuns; i++)
			{
				ClusterMethod method = _project.GetEnsembleRunMethod(i);
				if (method == ClusterMethod.CLUSTER_METHOD_KMEANS)
				{
					int numGroups = 0;
					StartingStrategy startStrategy = StartingStrategy.STARTING_STRATEGY_DISTANCE;
					_project.GetEnsembleRunInfo(i, ref numGroups, ref startStrategy);

					string strategy;
					switch (startStrategy)
					{
						case StartingStrategy.STARTING_STRATEGY_DISTANCE:
							strategy = "K-Means (distance)";
							break;

						case StartingStrategy.STARTING_STRATEGY_DENSITY:
							strategy = "K-Means (density)";
							break;

						case StartingStrategy.STARTING_STRATEGY_HIERARCHICAL:
							strategy = "K-Means (hierarchical)";
							break;

						default:
							// A strategy outside the three handled values aborts the rebuild,
							// leaving only the rows added so far.
							throw new Exception("The ensemble has a run with an invalid start strategy.");
					}

					ListViewItem lvi = new ListViewItem(strategy);
					lvi.SubItems.Add(numGroups.ToString());
					this.lvEnsemble.Items.Add(lvi);
				}
				else if (method == ClusterMethod.CLUSTER_METHOD_HIERARCHICAL)
				{
					int numGroups = 0;
					HierarchicalLinkageMethod linkage = HierarchicalLinkageMethod.LINKAGE_AVERAGE;
					_project.GetEnsembleRunInfo(i, ref numGroups, ref linkage);

					string linkageMethod;
					switch (linkage)
					{
						case HierarchicalLinkageMethod.LINKAGE_SINGLE:
							linkageMethod = "Hierarchical (single)";
							break;

						case HierarchicalLinkageMethod.LINKAGE_AVERAGE:
							linkageMethod = "Hierarchical (average)";
							break;

						case HierarchicalLinkageMethod.LINKAGE_COMPLETE:
							linkageMethod = "Hierarchical (complete)";
							break;

						default:
							// As with start strategies, an unhandled linkage stops the rebuild
							// partway through.
							throw new Exception("The ensemble has a run with an invalid linkage method.");
					}

					ListViewItem lvi = new ListViewItem(linkageMethod);
					lvi.SubItems.Add(numGroups.ToString());
					this.lvEnsemble.Items.Add(lvi);
				}
			}
		}
	}
}
