/*
 * Adds a Batch Estimation command and two CHO conversion commands to the host MDI application's
 * menus. The constructor builds the three menu items once and wires their Click handlers. AddTo
 * then has to be called with the main menu strip to place them under the existing Analysis and
 * Tools menus. Each handler reads the project folder from the shared application's settings and
 * opens a modal dialog owned by the main form.
 */
using Prism.Events;
using BRASATEC.Desktop.Application.Abstractions;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Cbc.LatentClass.Project;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Cbc;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Desktop.WinForms.LatentClass.App {
    [ExcludeFromCodeCoverage]
    public class AdditionalApplicationMenuItems:IWinFormsMdiAppAdditionalMenuItems {
        /// <summary>
        /// Set once in the constructor from MdiApplication's Instance property. Every handler
        /// reaches settings, services and the main form through this object.
        /// </summary>
        private readonly CbcLatentClassApplication _application;

        private readonly ToolStripMenuItem _menuItemAnalysisBatchEstimation = new ToolStripMenuItem();

        #region Tools
        private readonly ToolStripMenuItem _menuItemToolsConvertToCsv = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _menuItemToolsConvertToChs = new ToolStripMenuItem();
        #endregion



        public AdditionalApplicationMenuItems() {
            _application = MdiApplication<CbcLatentClassApplication, ICbcLatentClassApplicationSettings, ApplicationSettings, ApplicationSettingsView, ProjectForm, AdditionalApplicationMenuItems>.Instance;

            //
            // menuItemAnalysisBatchEstimation
            //
            _menuItemAnalysisBatchEstimation.Name = "menuItemAnalysisBatchEstimation";
            // The shortcut is Ctrl+B, and the ampersand in Text makes B the access key in the
            // menu.
            _menuItemAnalysisBatchEstimation.ShortcutKeys = Keys.B | Keys.Control;
            _menuItemAnalysisBatchEstimation.Text = "&Batch Estimation...";
            _menuItemAnalysisBatchEstimation.Click += AnalysisBatchEstimation_Click;

            //
            // menuItemToolsConvertToCsv
            //
            _menuItemToolsConvertToCsv.Name = "menuItemToolsConvertToCsv";
            _menuItemToolsConvertToCsv.Text = "&Convert CHO to CSV...";
            _menuItemToolsConvertToCsv.Click += ToolsConvertToCsv_Click;

            //
            // menuItemToolsConvertToChs
            //
            _menuItemToolsConvertToChs.Name = "menuItemToolsConvertToChs";
            _menuItemToolsConvertToChs.Text = "&Convert CHO to CHS...";
            _menuItemToolsConvertToChs.Click += ToolsConvertToChs_Click;
        }
        
        /// <summary>
        /// Only top-level items are searched, and names are compared exactly. If a menu named
        /// menuItemAnalysis or menuItemTools is absent, its items are simply not added.
        /// </summary>
        public void AddTo(MenuStrip menuStrip) {
            // Add the analysis menu item
            foreach (object item in menuStrip.Items) {
                if (item is ToolStripMenuItem menuItem) {
                    if (menuItem.Name == "menuItemAnalysis") {
                        menuItem.DropDownItems.Add(_menuItemAnalysisBatchEstimation);
                    } else if (menuItem.Name == "menuItemTools") {
                        menuItem.DropDownItems.Add(_menuItemToolsConvertToCsv);
                        menuItem.DropDownItems.Add(_menuItemToolsConvertToChs);
                    }
                }
            }
        }

        private void AnalysisBatchEstimation_Click(object sender, EventArgs e) {
            var oBatchEstimationForm = new BatchEstimationForm();
            oBatchEstimationForm.Initialize("Latent Class Project (*.lclass)|*.lclass||", 
                _application.AppSettings.ProjectFolder,
                (string projectFileName, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken) => {
                    ILClassProject project = LClassProject.OpenProject(projectFileName, null, _application.AppSettings, _application.EventAggregator);
                    // Task.Run starts the async estimation on the thread pool before GetResult
                    // blocks this thread. With ConfigureAwait(false), the estimation's
                    // continuations do not need the blocked caller's context.
                    ProjectEstimationResult result = Task.Run(async () =>
                        await ProjectEstimation.EstimateProjectAsync(_application.LicenseManager, project, null, _application.AppSettings, progress, cancellationToken).ConfigureAwait(false)
                    ).GetAwaiter().GetResult();
                    return result.Status == OperationResultStatus.Success;
                }, 
                -1);
            oBatchEstimationForm.ShowDialog(_application.MainForm);
        }

        private void ToolsConvertToCsv_Click(object sender, EventArgs e) {
            var converter = new ChoToCSVConverterForm {
                DefaultFolder = _application.AppSettings.ProjectFolder,
                CurrentCulture = _application.AppSettings.CurrentCulture
            };
            converter.HelpRequested += delegate { _application.ShowHelpTopic(); };
            // Each report opens a new non-modal MDI child of the main form, passing the report
            // string through its Text property. The window stays open after the converter dialog
            // closes.
            converter.ReportToUser += delegate(string strReport) {
                var f = new TextReportForm {
                    Text = strReport,
                    MdiParent = _application.MainForm
                };
                f.Show();
            };
            converter.ShowDialog(_application.MainForm);
        }

        private void ToolsConvertToChs_Click(object sender, EventArgs e) {
            var converter = new ChoToChsConverterForm {
                DefaultFolder = _application.AppSettings.ProjectFolder,
                CurrentCulture = _application.AppSettings.CurrentCulture
            };
            converter.HelpRequested += delegate { _application.ShowHelpTopic(); };
            // Wired the same way as the CSV converter: help opens the application topic, and each
            // report opens its own MDI child text window.
            converter.ReportToUser += delegate(string strReport) {
                var f = new TextReportForm {
                    Text = strReport,
                    MdiParent = _application.MainForm
                };
                f.Show();
            };
            converter.ShowDialog(_application.MainForm);
        }
    }
}
