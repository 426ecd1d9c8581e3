/*
 * Sets up the latent class application on the shared MDI application base: its identity and
 * licence product code, its help and manual files and its splash screen text. The overrides decide
 * whether a sign-out may go ahead given the open projects, and build the new-project wizard from
 * the application settings, storing its startup choice afterwards. They also push the data editor
 * font to open editors and reports after the preferences change. Main runs the single Instance and
 * turns an exception escaping it into a crash report.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Cbc.LatentClass.Project;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Application.Cbc;

namespace BRASATEC.Desktop.WinForms.LatentClass.App
{
    [ExcludeFromCodeCoverage]
    public class CbcLatentClassApplication : MdiApplication<CbcLatentClassApplication, ICbcLatentClassApplicationSettings, ApplicationSettings, ApplicationSettingsView,
        ProjectForm, AdditionalApplicationMenuItems>
    {
        public CbcLatentClassApplication()
        {
            AppID = "LCLASS";
            LicenseProductCode = ProductCode.LatentClassAnalysis;
            Name = "Valletec Software Latent Class";
            ShortName = "Latent Class";
            VersionInfo = Assembly.GetExecutingAssembly().GetName().Version;
            HelpFile = "lclass.chm";
            ManualFile = "LatentClass_Manual.pdf";
            HelpBaseTopic = "Introduction";
            // The settings page opens the same help topic as the base topic.
            AppSettingsHelpTopic = HelpBaseTopic;

            SplashBackground = BRASATEC.Desktop.WinForms.Application.Properties.Resources.splash_530x360;
            // StringAlignment.Center makes Location the text's centre, so the first two lines are
            // centred on x = SplashBackground.Width / 2, at heights 200 and 240. The version line
            // uses Far, so its right end sits 10 pixels from the right edge and 20 above the
            // bottom.
            SplashInfo = new[]
            {
                new SplashInfoItem { Text = ShortName, Font = new Font("Arial", 36), ForeColor = Color.White, Location = new Point(SplashBackground.Width / 2, 200), StringFormat = new StringFormat { Alignment = StringAlignment.Center } },
                new SplashInfoItem { Text = "for Latent Class Choice Analysis", Font = new Font("Arial", 13), ForeColor = Color.White, Location = new Point(SplashBackground.Width / 2, 240), StringFormat = new StringFormat { Alignment = StringAlignment.Center } },
                new SplashInfoItem { Text = "Version " + VersionInfo, Font = new Font("Microsoft Sans Serif", 9), ForeColor = Color.White, Location = new Point(SplashBackground.Width - 10, SplashBackground.Height - 20), StringFormat = new StringFormat { Alignment = StringAlignment.Far } }
            };
        }

        /// <summary>Sign-out goes ahead only once the open projects are closed (a single dirty one is saved on request).</summary>
        protected override void UserSigningOutHandler(object sender, CancelEventArgs args)
        {
            // Only project windows count; other MDI children, such as editors and reports, do not
            // hold up the sign-out.
            var openForms = MainForm.MdiChildren.OfType<ProjectForm>().ToArray();
            // With no open project, args stays uncancelled and the sign-out proceeds.
            if (openForms.Length == 0)
                return;
            if (openForms.Length == 1)
            {
                var form = openForms[0];
                if (form.IsDirty)
                {
                    if (MessageBox.Show("The current project has unsaved changes and must be closed before signing out. Would you like to save and close the project before signing out?",
                            "Sign Out", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        // Setting Cancel on the CancelEventArgs stops the sign-out.
                        args.Cancel = true;
                        return;
                    }
                    // Yes saves without further prompting, and the form is then closed below.
                    form.SaveProjectSilently();
                }
                else if (MessageBox.Show("The current project must be closed before signing out. Would you like to close the project and sign out?",
                             "Sign Out", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    args.Cancel = true;
                    return;
                }
                // Reached after Yes for a saved project as well as after saving a dirty one.
                form.Close();
            }
            else if (openForms.Any(p => p.IsDirty))
            {
                // With several projects nothing is saved here; the user has to close them and sign
                // out again.
                MessageBox.Show("There are unsaved changes in open projects that must be closed before signing out. Please close the open projects and try signing out again.",
                    "Sign Out", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                args.Cancel = true;
            }
            else if (MessageBox.Show("All open projects must be closed before signing out. Would you like to close all projects and sign out?",
                         "Sign Out", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                // On Yes, args is left uncancelled and the sign-out continues.
                args.Cancel = true;
            }
        }

        protected override IWinFormsProjectWizard GetProjectWizard()
        {
            // Prefilled from the application settings and the main form's recent files list.
            var wizard = new CbcProjectWizard
            {
                Text = "Latent Class Project Wizard",
                ProjectFilter = LClassProject.ProjectFilter,
                Locale = AppSettings.CurrentCulture,
                DefaultFolder = AppSettings.ProjectFolder,
                RecentFiles = MainForm.MruManager.GetFileList(),
                StartupOption = AppSettings.StartupOption
            };
            wizard.HelpRequested += (o, args) => ShowHelpTopic("UsingtheLatentClassSystem");
            return wizard;
        }

        protected override void PerformPostWizardTasks(IWinFormsProjectWizard wizard)
        {
            // The cast needs the CbcProjectWizard that GetProjectWizard returns; the option the
            // user chose there becomes the next startup option.
            AppSettings.StartupOption = ((CbcProjectWizard)wizard).StartupOption;
        }

        protected override void PerformPostPreferencesTasks()
        {
            foreach (Form form in MainForm.MdiChildren)
            {
                // Editors and reports both take the data editor font; other child forms keep their
                // own.
                if (form is TextFileEditor editor)
                    editor.DataFont = AppSettings.DataEditorFont;
                else if (form is TextReportForm report)
                    report.ReportFont = AppSettings.DataEditorFont;
            }
        }

        /// <summary>
        /// WinForms needs the single-threaded apartment on its UI thread for dialogs, the clipboard
        /// and drag and drop.
        /// </summary>
        [STAThread]
        private static void Main(params string[] arguments)
        {
            try
            {
                Instance.RunApplication(new SimpleInterfaceRequest(), arguments);
            }
            catch (Exception e)
            {
                // The message and title use the application's short name.
                CrashReportForm.Show($"An unexpected error has occurred and {Instance.ShortName} must close.  Please report this problem to Valletec Software.",
                    $"{Instance.ShortName} Fatal Error", e);
            }
        }
    }
}
