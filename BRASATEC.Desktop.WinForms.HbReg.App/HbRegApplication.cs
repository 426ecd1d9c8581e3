/*
 * Configures the HB-Reg program on a generic single-document application base. The constructor
 * sets its identity, licensing product code, help files and splash screen. The overrides handle
 * sign-out, build the CSV project wizard and copy its startup choice back into settings, and push
 * the data font to open editors after preferences change. Main starts the shared instance and
 * turns any exception that escapes into a crash report.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Application.Csv;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.HbReg.App
{
    class HbRegApplication : SdiApplication<HbRegApplication, IHbRegApplicationSettings, ApplicationSettings, ApplicationSettingsView, ProjectView>
    {
        #region Constructor

        #region Constructor initialization

        public HbRegApplication()
        {
            // The app information is defined here.
            // It must be defined before any other operations are performed on the application.
            // The MainForm may be accessed, however, since it is defined lazily.

            this.AppID = "HBREG";
            // This product code is the one passed to the licensing layer for this app.
            this.LicenseProductCode = Desktop.Licensing.LicenseManager.ProductCode.LODESTAR_HBREG;

            this.Name = AssemblyProduct;
            this.ShortName = "HB-Reg";

            // The version must be read before SplashInfo is built, because the third splash line
            // interpolates it.
            this.VersionInfo = Assembly.GetExecutingAssembly().GetName(false).Version;
            this.HelpFile = "hbreg.chm";
            this.ManualFile = "HBReg_Manual.pdf";
            this.HelpBaseTopic = "Introduction";
            // The settings dialog reuses the introduction topic rather than having its own help
            // page.
            this.AppSettingsHelpTopic = this.HelpBaseTopic;


            this.SplashBackground = Desktop.WinForms.Application.Properties.Resources.splash_530x360;
            // Positions are derived from SplashBackground, so the background must be assigned
            // first. For a 530×360 image, the title is centered at (265, 200) and the version is
            // right-aligned at (520, 340) through StringAlignment.Far. The subtitle sets no
            // StringFormat, so it does not get the explicit centering the title has.
            this.SplashInfo = new SplashInfoItem[] {
					new SplashInfoItem() {
                            Text		= this.ShortName,
                            Font        = new Font(FontFamily.GenericSansSerif, 36, FontStyle.Regular),
                            ForeColor   = Color.White,
                            Location    = new Point(this.SplashBackground.Width / 2, 200),
                            StringFormat= new StringFormat() {
                                            Alignment = StringAlignment.Center,
                                        }
					},
					new SplashInfoItem() {
                            Text		= "for Regression-Based Modeling",
                            Font        = new Font(FontFamily.GenericSansSerif, 13, FontStyle.Regular),
                            ForeColor   = Color.White,
                            Location    = new Point(this.SplashBackground.Width / 2, 240),
					},
					new SplashInfoItem() {
                            Text		= $"Version {this.VersionInfo}",
                            Font        = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular),
                            ForeColor   = Color.White,
                            Location    = new Point(this.SplashBackground.Width - 10, this.SplashBackground.Height - 20),
                            StringFormat= new StringFormat() {
                                            Alignment = StringAlignment.Far,
                                        }
					},
				}
                ;
        }


        #endregion

        #endregion

        #region Override methods

        /// <summary>
        /// Sets args.Cancel when the user declines, which stops the sign-out. Otherwise it closes
        /// the project so the later exit does not prompt again. A dirty project is saved with
        /// SaveProjectSilently and then closed. A clean one only asks for confirmation before
        /// closing.
        /// </summary>
        protected override void UserSigningOutHandler(object sender, CancelEventArgs args)
        {
            var currentProjectView = this.MainForm.ProjectView as ProjectView;

            // With no project file name there is nothing to close, so sign-out continues without
            // any prompt.
            if (string.IsNullOrEmpty(currentProjectView.ProjectFileName))
                return;

            if (currentProjectView.IsDirty)
            {
                if (System.Windows.Forms.MessageBox.Show("The current project has unsaved changes and must be closed before signing out. Would you like to save and close the project before signing out?",
                    $"Sign Out", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    args.Cancel = true;
                    return;
                }
                // Saving before Close(null) clears the dirty state, so closing does not ask again
                // about unsaved changes.
                currentProjectView.SaveProjectSilently();
            }
            else if (System.Windows.Forms.MessageBox.Show("The current project must be closed before signing out. Would you like to close the project and sign out?",
                    $"Sign Out", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                args.Cancel = true;
                return;
            }

            // Close the project now to prevent the user from being prompted to save the project changes later on application exit.
            // The 'signing out' action only occurs when the user no longer has a valid license.
            currentProjectView.Close(null);
        }

        /// <summary>
        /// Fills the wizard from current settings: default folder, the recent-file list and the
        /// startup option. The demographics file input is turned on for this app.
        /// </summary>
        protected override IWinFormsProjectWizard GetProjectWizard()
        {
            var wizard = new CsvProjectWizard
            {
                Text = "HB-Reg Project Wizard",
                ProjectFilter = "HB-Reg Project (*.hbreg)|*.hbreg||",

                DefaultFolder = this.AppSettings.ProjectFolder,
                RecentFiles = this.MainForm.MruManager.GetFileList(),
                StartupOption = this.AppSettings.StartupOption,
                ShowDemographicsFile = true,
            };
            // Help from the wizard opens the "ProjectWizard" topic, not the application's base
            // topic.
            wizard.HelpRequested += (o, args) => { this.ShowHelpTopic("ProjectWizard", null); };

            return wizard;
        }

        /// <summary>
        /// The cast relies on GetProjectWizard returning a CsvProjectWizard. Any other wizard type
        /// would throw InvalidCastException here.
        /// </summary>
        protected override void PerformPostWizardTasks(IWinFormsProjectWizard wizard)
        {
            var csvWizard = (CsvProjectWizard)wizard;
            this.AppSettings.StartupOption = csvWizard.StartupOption;
        }

        /// <summary>
        /// Text editors and report windows both take DataEditorFont. Any other kind of child form
        /// is left unchanged.
        /// </summary>
        protected override void PerformPostPreferencesTasks()
        {
            // Update the child windows, in case the data editor font changed.
            foreach (Form childForm in this.MainForm.MdiChildren)
            {
                if (childForm is TextFileEditor dataEditor)
                    dataEditor.DataFont = this.AppSettings.DataEditorFont;
                else if(childForm is TextReportForm reportForm)
                    reportForm.ReportFont = this.AppSettings.DataEditorFont;
            }
        }

        #endregion

        #region Static Methods

        #region Main

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread, so Main is marked
        /// STAThread.
        /// </summary>
        [STAThread]
        static void Main(params string[] arguments)
        {
            try
            {
                Instance.RunApplication(new SimpleInterfaceRequest(), arguments);
            }
            catch (Exception e)
            {
                // The message and title read Instance.ShortName, which the constructor set when
                // the instance was created.
                CrashReportForm.Show($"An unexpected error has occurred and {Instance.ShortName} must close.  Please report this problem to Valletec Software.",
                    $"{Instance.ShortName} Fatal Error", e, null);
            }
        }
        #endregion


        #endregion
    }
}
