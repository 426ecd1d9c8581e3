/*
 * Configures and starts a multi-document desktop application for a clustering analysis tool. The
 * constructor fills in the identity, help and splash-screen settings kept by the generic base
 * class. `Main` runs the shared instance, and any exception that escapes is shown in a crash
 * report. The overrides hook into the base lifecycle: the sign-out handler decides whether open
 * project windows block sign-out, the wizard pair builds a CSV project wizard and copies its
 * startup choice back into settings, and the preferences hook pushes the editor font to open text
 * windows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cluster.Project;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Application.Csv;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
	class ClusterApplication : MdiApplication<ClusterApplication, IClusterApplicationSettings, ApplicationSettings, ApplicationSettingsView, ProjectForm,
        AdditionalApplicationMenuItems>
	{
        public ClusterApplication()
        {
            AppID = "CCEA";
            LicenseProductCode = Licensing.LicenseManager.ProductCode.CCEA;
            Name = "Example Labs CCEA";
            ShortName = "CCEA";
			// The version comes from the running assembly and must be set before `SplashInfo`,
			// whose last line prints it.
			VersionInfo = Assembly.GetExecutingAssembly().GetName().Version;
            HelpFile = "ccea.chm";
            ManualFile = "CCEA_Manual.pdf";
            HelpBaseTopic = "Introduction";
            AppSettingsHelpTopic = HelpBaseTopic;

	        SplashBackground = BRASATEC.Desktop.WinForms.Application.Properties.Resources.splash_530x360;
			// Positions are computed from `SplashBackground`, so the background must be assigned
			// first. The first item is centred at half the image width, and the version line sits
			// 10 pixels from the right edge and 20 from the bottom with far alignment.
			SplashInfo = new[]
			{
				new SplashInfoItem { Text = ShortName, Font = new Font("Arial", 36F), ForeColor = Color.White, Location = new Point(SplashBackground.Width / 2, 200), StringFormat = new StringFormat { Alignment = StringAlignment.Center }} ,
				new SplashInfoItem { Text = $"for K-Means and Ensemble Analysis", Font = new Font("Arial", 13F), ForeColor = Color.White, Location = new Point(SplashBackground.Width / 2, 240) },
                new SplashInfoItem { Text = $"Version {VersionInfo.ToString()}", Font = new Font("Microsoft Sans Serif", 9F), ForeColor = Color.White, Location = new Point(SplashBackground.Width - 10, SplashBackground.Height - 20), StringFormat = new StringFormat { Alignment = StringAlignment.Far } }
			};
        }

        /// <summary>
        /// Setting `args.Cancel` aborts the sign-out. Returning without setting it lets the
        /// sign-out proceed.
        /// </summary>
        protected override void UserSigningOutHandler(object sender, CancelEventArgs args)
        {
            // Only `ProjectForm` children count, so open text editors or reports never block
            // sign-out.
            var openProjects = MainForm.MdiChildren.Where(x => x is ProjectForm).Cast<ProjectForm>().ToArray();
            if (!openProjects.Any())
                return;
            
            // With exactly one project open, the user can save and close it here in one step.
            if (openProjects.Length == 1)
            {
                var project = openProjects.First();
                if (project.IsDirty)
                {
                    if (MessageBox.Show(
                        "The current project has unsaved changes and must be closed before signing out. Would you " +
                        "like to save and close the project before signing out?", "Sign Out", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                    {
                        args.Cancel = true;
                        return;
                    }
                    else
                    {
						// The project is saved without a prompt so that the close below loses no
						// changes.
						project.SaveProjectSilently();
                    }
                }
                else if (MessageBox.Show(
                    "The current project must be closed before signing out. Would you like to close the project " +
                    "and sign out?", "Sign Out", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    args.Cancel = true;
                    return;
                }

                // Both "Yes" answers reach this line, and the project is closed here by this
                // method.
                project.Close();
                return;
            }

            // With several projects open, any unsaved one blocks sign-out outright and the user
            // must close them by hand. Otherwise, answering "Yes" only lets the sign-out continue,
            // because this method closes none of the projects itself.
            if (openProjects.Any(p => p.IsDirty))
            {
                MessageBox.Show("There are unsaved changes in open projects that must be closed before " +
                    "signing out. Please close the open projects and try signing out again.", "Sign Out",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                args.Cancel = true;
            }
            else if (MessageBox.Show(
               "All open projects must be closed before signing out. Would you like to close all projects " +
               "and sign out?", "Sign Out", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Builds a new wizard on each call, seeded from the current settings and the recent-files
        /// list.
        /// </summary>
        protected override IWinFormsProjectWizard GetProjectWizard()
        {
            var wizard = new CsvProjectWizard
            {
                Text = "CCEA Project Wizard",
                ProjectFilter = ClusterProjectInfo.FileFilter,

                // Use the default project settings any time the wizard is shown
                DefaultFolder = AppSettings.ProjectFolder,
                RecentFiles = MainForm.MruManager.GetFileList(),
                StartupOption = AppSettings.StartupOption,
            };
            // Every help request from the wizard opens the same fixed help topic.
            wizard.HelpRequested += (o, args) => ShowHelpTopic("HID_OpenFile", null);

            return wizard;
        }

        protected override void PerformPostWizardTasks(IWinFormsProjectWizard wizard)
        {
            // The cast expects the wizard built by `GetProjectWizard`; any other type would throw
            // `InvalidCastException`.
            var converterWizard = (CsvProjectWizard)wizard;

            // update the application settings if the user changed the default settings
            // via the wizard
            AppSettings.StartupOption = converterWizard.StartupOption;
        }

        /// <summary>
        /// Runs after preferences change and reapplies `DataEditorFont` to the open editor and
        /// report windows. Child windows of other types are left unchanged.
        /// </summary>
        protected override void PerformPostPreferencesTasks()
        {
            foreach (var c in MainForm.MdiChildren)
            {
                if (c is TextFileEditor editor)
                {
                    editor.DataFont = AppSettings.DataEditorFont;
                }
                else if (c is TextReportForm report)
                {
                    report.ReportFont = AppSettings.DataEditorFont;
                }
            }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
		static void Main(params string[] arguments)
		{
			try
			{
                Instance.RunApplication(new SimpleInterfaceRequest(), arguments);
			}
			catch (Exception ex)
			{
			    // The crash report replaces an unhandled termination, and it uses the short name
			    // set in the constructor.
			    CrashReportForm.Show($"An unexpected error has occurred and {Instance.ShortName} must close.  " +
			                     "Please report this problem to Example Labs.", $"{Instance.ShortName} Fatal Error", ex, null);
			}
		}
	}

    /// <summary>
    /// Settings contract combining the base window settings and output-file options with three
    /// display and tabulation flags.
    /// </summary>
    public interface IClusterApplicationSettings : IWinFormsApplicationSettings, IOutputFileOptions
    {
        bool ShowBuildWindow { get; set; }
        bool ShowSortedDeviations { get; set; }
        bool TabulateAllSolutions { get; set; }
    }
}
