/*
 * Sets up an MDI desktop application for hierarchical Bayes CBC projects: its identity, licensing,
 * help files and splash-screen text, and the hooks the base class calls during its lifetime.
 * Signing out is allowed only once the open project windows can be closed; the handler sets
 * args.Cancel to stop it. The project wizard is built from the current settings and recent-file
 * list, and the startup option chosen in it is written back to the settings. After preferences
 * change, the data editor font is pushed to open editor and report windows. Main runs the shared
 * Instance and turns any escaping exception into a crash report dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Hb.Project;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Application.Cbc;
using BRASATEC.Desktop.WinForms.Application.Properties;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
    [ExcludeFromCodeCoverage]
    class CbcHbApplication : MdiApplication<CbcHbApplication, ICbcHbApplicationSettings, ApplicationSettings, ApplicationSettingsView,
        ProjectForm, AdditionalApplicationMenuItems>
    {
        public CbcHbApplication()
        {
            AppID = "CBCHB";

            LicenseProductCode = ProductCode.CBCHB;
            Name = "Valletec Software CBC/HB";
            ShortName = "CBC/HB";
            // The version comes from the running assembly and also appears on the splash screen as
            // "Version " plus this value.
            VersionInfo = Assembly.GetExecutingAssembly().GetName().Version;
            HelpFile = "cbchb.chm";
            ManualFile = "CBCHB_Manual.pdf";

            HelpBaseTopic = "Introduction";
            // The application settings help opens the same topic as the general help.
            AppSettingsHelpTopic = HelpBaseTopic;

            SplashBackground = Resources.splash_530x360;
            // The first item is centred at half the background width, 200 px down. The second sits
            // at half the width, 240 px down. The third is right-aligned (Far) 10 px from the
            // right edge and 20 px above the bottom.
            SplashInfo = new[]
                         {
                             new SplashInfoItem
                             {
                                 // This reads ShortName, so ShortName must be assigned above this
                                 // point.
                                 Text = ShortName,
                                 Font = new Font("Arial", 36),
                                 ForeColor = Color.White,
                                 Location = new Point(SplashBackground.Width / 2, 200),
                                 StringFormat = new StringFormat
                                                {
                                                    Alignment = StringAlignment.Center
                                                }
                             },
                             new SplashInfoItem
                             {
                                 Text = "for Hierarchical Bayes Estimation",
                                 Font = new Font("Arial", 13),
                                 ForeColor = Color.White,
                                 Location = new Point(SplashBackground.Width / 2, 240)
                             },
                             new SplashInfoItem
                             {
                                 Text = "Version " + VersionInfo,
                                 Font = new Font("Microsoft Sans Serif", 9),
                                 ForeColor = Color.White,
                                 Location = new Point(SplashBackground.Width - 10, SplashBackground.Height - 20),
                                 StringFormat = new StringFormat
                                                {
                                                    Alignment = StringAlignment.Far
                                                }
                             }
                         };
        }

        /// <summary>
        /// Runs when the user signs out, and setting args.Cancel to true stops the sign-out. With
        /// no project windows open it returns with Cancel untouched.
        /// </summary>
        protected override void UserSigningOutHandler(object sender, CancelEventArgs args)
        {
            // Only ProjectForm children are counted, so open text editors or reports do not block
            // sign-out here.
            ProjectForm[] openForms = MainForm.MdiChildren.Where(x => x is ProjectForm).Cast<ProjectForm>().ToArray();

            if (!openForms.Any())
            {
                return;
            }
            // With one project open, a dirty project gets a save-and-close prompt and a clean one
            // gets a close prompt. Answering No in either case cancels the sign-out.
            if (openForms.Length == 1)
            {
                ProjectForm form = openForms.First();
                if (form.IsDirty)
                {
                    if (MessageBox.Show("The current project has unsaved changes and must be closed before signing out. "
                                        + "Would you like to save and close the project before signing out?",
                                        "Sign Out",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.No)
                    {
                        args.Cancel = true;
                        return;
                    }

                    // Saving comes before the Close below so the changes are kept when the form
                    // closes.
                    form.SaveProjectSilently();
                }
                else if (MessageBox.Show("The current project must be closed before signing out. "
                                         + "Would you like to close the project and sign out?",
                                         "Sign Out",
                                         MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Question) == DialogResult.No)
                {
                    args.Cancel = true;
                    return;
                }

                // Reached both after a dirty project was saved and after a clean project's close
                // was confirmed.
                form.Close();
            }
            else // more than 1 project open
            {
                // With several projects open, any dirty one blocks sign-out outright. No save is
                // offered, so the user must close them by hand.
                if (openForms.Any(p => p.IsDirty))
                {
                    MessageBox.Show("There are unsaved changes in open projects that must be closed before signing out. "
                                    + "Please close the open projects and try signing out again.",
                                    "Sign Out",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                    args.Cancel = true;
                    return;
                }
                else
                {
                    // Answering Yes returns with args.Cancel unchanged and without closing the
                    // forms in this handler.
                    if (MessageBox.Show("All open projects must be closed before signing out. Would you like to close all projects and sign out?",
                                        "Sign Out",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.No)
                    {
                        args.Cancel = true;
                        return;
                    }
                }
            }
        }

        protected override IWinFormsProjectWizard GetProjectWizard()
        {
            // The filter limits the wizard to .cbchb files. Folder, culture, startup option and
            // recent files all come from current state, so the wizard reflects the latest
            // preferences.
            var wizard = new CbcProjectWizard
                         {
                             Text = "CBC/HB Project Wizard",
                             ProjectFilter = "CBC/HB Project (*.cbchb)|*.cbchb||",
                             Locale = AppSettings.CurrentCulture,
                             RequiredImportExtensions = ImportFileInfo.RequiredExtensions,
                             OptionalImportExtensions = ImportFileInfo.OptionalExtensions,
                             DefaultFolder = AppSettings.ProjectFolder,
                             RecentFiles = MainForm.MruManager.GetFileList(),
                             StartupOption = AppSettings.StartupOption
                         };
            // The wizard's help request opens a fixed topic rather than HelpBaseTopic.
            wizard.HelpRequested += (o,args) =>
                                    ShowHelpTopic("UsingtheCBCHBSystem");
            return wizard;
        }

        protected override void PerformPostWizardTasks(IWinFormsProjectWizard wizard)
        {
            // The cast assumes the wizard passed in is the CbcProjectWizard built by
            // GetProjectWizard; any other type throws InvalidCastException.
            var cbcHbWizard = (CbcProjectWizard) wizard;
            // GetProjectWizard reads this setting, so the next wizard opens with the option chosen
            // here.
            AppSettings.StartupOption = cbcHbWizard.StartupOption;
        }

        protected override void PerformPostPreferencesTasks()
        {
            // The shared editor font goes to open TextFileEditor and TextReportForm windows; other
            // child forms are left as they are. The continue statements skip the second type test
            // once one matches.
            foreach (Form form in MainForm.MdiChildren)
            {
                var editor = form as TextFileEditor;
                if (editor != null)
                {
                    editor.DataFont = AppSettings.DataEditorFont;
                    continue;
                }

                var report = form as TextReportForm;
                if (report != null)
                {
                    report.ReportFont = AppSettings.DataEditorFont;
                    continue;
                }
            }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for COM-based features such as common
        /// dialogs and the clipboard.
        /// </summary>
        [STAThread]
        private static void Main(params string[] arguments)
        {
            try
            {
                // Instance comes from the base class. Any exception escaping RunApplication
                // reaches the crash dialog, which uses ShortName in both its message and its
                // title.
                Instance.RunApplication(new SimpleInterfaceRequest(), arguments);
            }
            catch (Exception e)
            {
                CrashReportForm.Show(string.Format("An unexpected error has occurred and {0} must close." + 
                    "  Please report this problem to Valletec Software.",
                    Instance.ShortName),
                    string.Format("{0} Fatal Error", Instance.ShortName),
                    e);
            }
        }
    }
}
