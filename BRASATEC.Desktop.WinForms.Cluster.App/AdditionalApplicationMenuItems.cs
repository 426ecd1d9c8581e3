/*
 * Adds two entries to the main MDI menu: a Batch Clustering command under the Analysis menu and a
 * Standardize / Center Data command under the Tools menu. The constructor builds both items and
 * wires their click handlers. AddTo later hangs them under existing top-level menus, which it
 * finds by name. Each handler opens a modal dialog owned by the application's main form. The batch
 * dialog gets a callback that estimates one project file at a time with the current application
 * settings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.Data.Cluster.Project;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
	[ExcludeFromCodeCoverage]
	public class AdditionalApplicationMenuItems : IWinFormsMdiAppAdditionalMenuItems
	{
		readonly ClusterApplication _application;
		readonly ToolStripMenuItem _menuItemAnalysisBatchComputation = new ToolStripMenuItem();
		readonly ToolStripMenuItem _menuItemToolsFixData = new ToolStripMenuItem();

		public AdditionalApplicationMenuItems()
		{
			// The application object is read once, here, from the shared MdiApplication instance,
			// and both click handlers use it.
			_application = MdiApplication<ClusterApplication, IClusterApplicationSettings, ApplicationSettings, ApplicationSettingsView, ProjectForm, AdditionalApplicationMenuItems>.Instance;

			_menuItemAnalysisBatchComputation.Name = "menuItemAnalysisBatchComputation";
			_menuItemAnalysisBatchComputation.ShortcutKeys = Keys.B | Keys.Control;
			_menuItemAnalysisBatchComputation.Text = "&Batch Clustering...";
			_menuItemAnalysisBatchComputation.Click += AnalysisBatchComputation_Click;

			_menuItemToolsFixData.Name = "menuItemToolsFixData";
			_menuItemToolsFixData.Text = "Standardize / Center Data...";
			_menuItemToolsFixData.Click += ToolsFixData_Click;
		}

		/// <summary>
		/// Top-level items that are not ToolStripMenuItem are skipped. If no item carries an
		/// expected name, the matching entry is not added anywhere.
		/// </summary>
		public void AddTo(MenuStrip menuStrip)
		{
			// Add menu items.
			foreach (var item in menuStrip.Items)
			{
				var dropDown = item as ToolStripMenuItem;
				if (dropDown == null)
					continue;

				if (dropDown.Name == "menuItemAnalysis")
				{
					dropDown.DropDownItems.Add(_menuItemAnalysisBatchComputation);
				}
				else if (dropDown.Name == "menuItemTools")
				{
					dropDown.DropDownItems.Add(_menuItemToolsFixData);
				}
			}
		}

		void AnalysisBatchComputation_Click(object sender, EventArgs e)
		{
			var batchForm = new BatchEstimationForm { Text = "Batch Clustering" };
			// The callback reads AppSettings through _application on every call, so each project
			// in a batch runs with the settings in force at that moment.
			batchForm.Initialize(
				ClusterProjectInfo.FileFilter,
				_application.AppSettings.ProjectFolder,
				(project, status) => ClusterProject.Estimate(_application.LicenseManager, project, _application.AppSettings.ShowSortedDeviations, _application.AppSettings.TabulateAllSolutions, new DummyClusterStatus(), status, null, _application.AppSettings.CurrentCulture, _application.AppSettings),
				-1);
			batchForm.ShowDialog(_application.MainForm);
		}

		void ToolsFixData_Click(object sender, EventArgs e)
		{
			var fixDataForm = new FixDataForm();
			fixDataForm.ShowDialog(_application.MainForm);
		}

		bool EstimateProject(string project, Legacy.Progress.IStatus status)
		{
			return ClusterProject.Estimate(_application.LicenseManager, project, _application.AppSettings.ShowSortedDeviations, _application.AppSettings.TabulateAllSolutions, new DummyClusterStatus(), status, null, _application.AppSettings.CurrentCulture, _application.AppSettings);
		}
	}
}
