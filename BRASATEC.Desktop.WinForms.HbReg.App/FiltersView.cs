/*
 * Hosts the task inclusion list and the respondent filter editor for an IHBRegProject. LoadViews
 * passes the project's task list, demographics and filters to the two child views and sets the
 * checkbox panel from UseRespondentFilter. It runs on Initialize, on RestoreDefaults and each time
 * the control becomes visible. Toggling the panel enables or disables the filter editor and, once
 * a project is set, writes UseRespondentFilter to the project.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.HbReg.Project;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.Desktop.WinForms.HbReg.Data;

namespace BRASATEC.Desktop.WinForms.HbReg.App
{
	/// <summary>
	/// The filters tab: which tasks are included, and the respondent filters on the demographics.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class FiltersView : UserControl
	{
		readonly GroupPanel groupTasks = new GroupPanel { Text = "Tasks to include", ShowClose = false, Dock = DockStyle.Top, Height = 180, BackColor = SystemColors.Window };
		readonly TaskFilterMiniView viewTasks = new TaskFilterMiniView { Dock = DockStyle.Fill };
		readonly CheckBoxPanel panelFilters = new CheckBoxPanel { Text = "Use respondent filters", ShowClose = false, Dock = DockStyle.Top, Height = 260, BackColor = SystemColors.Window };
		readonly RespondentFilterView viewFilters = new RespondentFilterView { Dock = DockStyle.Fill };
		IHBRegProject _project;

		public FiltersView()
		{
			groupTasks.Controls.Add(viewTasks);
			panelFilters.Controls.Add(viewFilters);
			Controls.Add(panelFilters);
			Controls.Add(groupTasks);
			panelFilters.CheckedChanged += (s, e) =>
			{
				viewFilters.Enabled = panelFilters.Checked;
				// Before Initialize there is no project, so toggling only changes whether the
				// editor is enabled.
				if (_project != null)
					_project.UseRespondentFilter = panelFilters.Checked;
			};
			// The demographics file may change on another tab, so the lists are reloaded when shown.
			VisibleChanged += (s, e) => { if (Visible && _project != null) LoadViews(); };
		}

		public void Initialize(IHBRegProject project)
		{
			_project = project;
			LoadViews();
		}

		/// <summary>Includes every task and removes and turns off the respondent filters.</summary>
		public void RestoreDefaults()
		{
			for (int i = 0; i < _project.TaskListInfo.GetTaskCount(); i++)
				_project.TaskListInfo.SetIncludeTask(i, true);
			// Index 0 is removed until none remain, because the remaining filters shift down after
			// each removal.
			while (_project.RespondentFilterInfo.FilterCount > 0)
				_project.RespondentFilterInfo.RemoveRespondentFilter(0);
			_project.UseRespondentFilter = false;
			LoadViews();
		}

		private void LoadViews()
		{
			viewTasks.TaskInfo = _project.TaskListInfo;
			viewTasks.Invalidate();
			// A new adapter is built on each load, so the variable choices follow the project's
			// current demographic data.
			viewFilters.Initialize(new DemographicVariableInfoAdapter(_project.DemographicData), _project.RespondentFilterInfo);
			panelFilters.Checked = _project.UseRespondentFilter;
			viewFilters.Enabled = panelFilters.Checked;
		}
	}
}
