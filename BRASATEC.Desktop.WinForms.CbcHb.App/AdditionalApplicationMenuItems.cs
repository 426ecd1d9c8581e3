/*
 * Adds CBC/HB-specific entries to the host's main menu and handles their clicks. The constructor
 * builds four menu items and wires each one's Click handler. AddTo then attaches them under the
 * existing Analysis and Tools menus. Each handler opens a modal dialog owned by the application's
 * main form. Dialogs that produce text reports show them in modeless MDI child windows. Batch
 * estimation runs each selected project through estimateProject, which sends failure messages back
 * through the status object the batch form supplies.
 */
using BRASATEC.Desktop.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Hb.Project;
using BRASATEC.Desktop.Legacy.MemoryManagement;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.WinForms.Analysis.Cbc;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Cbc;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
    [ExcludeFromCodeCoverage]
    public class AdditionalApplicationMenuItems : IWinFormsMdiAppAdditionalMenuItems
    {
        /// <summary>
        /// Taken from the singleton when the object is built, so every handler uses the same
        /// application settings, license manager and main form.
        /// </summary>
        readonly CbcHbApplication _application;
        /// <summary>
        /// Built once per instance, so the same item objects are inserted by AddTo and fire these
        /// handlers.
        /// </summary>
        readonly ToolStripMenuItem _menuItemAnalysisBatchEstimation = new ToolStripMenuItem();
        readonly ToolStripMenuItem _menuItemToolsConvertToCsv = new ToolStripMenuItem();
        readonly ToolStripMenuItem _menuItemToolsConvertToChs = new ToolStripMenuItem();
        readonly ToolStripMenuItem _menuItemToolsCalibrate = new ToolStripMenuItem();

        public AdditionalApplicationMenuItems()
        {
            _application = CbcHbApplication.Instance;
            _menuItemAnalysisBatchEstimation.Name = "menuItemAnalysisBatchEstimation";
            // Ctrl+B opens batch estimation once the item is attached to the menu.
            _menuItemAnalysisBatchEstimation.ShortcutKeys = Keys.B | Keys.Control;
            _menuItemAnalysisBatchEstimation.Text = "&Batch Estimation...";
            _menuItemAnalysisBatchEstimation.Click += AnalysisBatchEstimation_Click;

            _menuItemToolsConvertToCsv.Name = "menuItemToolsConvertToCsv";
            _menuItemToolsConvertToCsv.Text = "&Convert CHO to CSV...";
            _menuItemToolsConvertToCsv.Click += ToolsConvertToCsv_Click;

            _menuItemToolsConvertToChs.Name = "menuItemToolsConvertToChs";
            _menuItemToolsConvertToChs.Text = "&Convert CHO to CHS...";
            _menuItemToolsConvertToChs.Click += ToolsConvertToChs_Click;

            _menuItemToolsCalibrate.Name = "menuItemToolsCalibrate";
            _menuItemToolsCalibrate.Text = "Calibrate &Utilities...";
            _menuItemToolsCalibrate.Click += ToolsCalibrate_Click;
        }


        /// <summary>
        /// Only top-level entries are scanned, and they are matched by Name, not by caption. If the
        /// host has no item named "menuItemAnalysis" or "menuItemTools", the matching extra items
        /// are silently not added. Entries that are not ToolStripMenuItem, such as separators or
        /// combo boxes, are skipped by the as-cast.
        /// </summary>
        public void AddTo(MenuStrip menuStrip)
        {
            foreach (object o in menuStrip.Items)
            {
                var menuItem = o as ToolStripMenuItem;
                if (menuItem != null)
                {
                    if ("menuItemAnalysis" == menuItem.Name)
                    {
                        menuItem.DropDownItems.Add(_menuItemAnalysisBatchEstimation);
                    }
                    else if ("menuItemTools" == menuItem.Name)
                    {
                        menuItem.DropDownItems.Add(_menuItemToolsConvertToCsv);
                        menuItem.DropDownItems.Add(_menuItemToolsConvertToChs);
                        menuItem.DropDownItems.Add(_menuItemToolsCalibrate);
                    }
                }
            }
        }


        void AnalysisBatchEstimation_Click(object sender, System.EventArgs e)
        {
            // The using block disposes the batch form once its modal dialog closes.
            using (var form = new BatchEstimationForm())
            {
                // Supplies the project file filter, the starting folder and the per-project
                // callback the form uses to estimate each chosen file.
                form.Initialize("CBC/HB Project (*.cbchb)|*.cbchb||",
                    _application.AppSettings.ProjectFolder,
                    estimateProject);

                form.ShowDialog(_application.MainForm);
            }
        }


        void ToolsConvertToCsv_Click(object sender, System.EventArgs e)
        {
            var form = new ChoToCSVConverterForm();
            form.HelpRequested += (o, args) => _application.ShowHelpTopic();
            form.DefaultFolder = _application.AppSettings.ProjectFolder;
            form.CurrentCulture = _application.AppSettings.CurrentCulture;
            // Reports open as MDI children and not as dialogs, so they stay open after the
            // converter dialog closes.
            form.ReportToUser += strReport =>
            {
                var reportForm = new TextReportForm();
                reportForm.Text = strReport;
                reportForm.MdiParent = _application.MainForm;
                reportForm.Show();
                return;
            };
            form.ShowDialog(_application.MainForm);
        }


        void ToolsConvertToChs_Click(object sender, System.EventArgs e)
        {
            var form = new ChoToChsConverterForm();
            form.HelpRequested += (o, args) => _application.ShowHelpTopic();
            form.DefaultFolder = _application.AppSettings.ProjectFolder;
            form.CurrentCulture = _application.AppSettings.CurrentCulture;
            form.ReportToUser += strReport =>
            {
                var reportForm = new TextReportForm();
                reportForm.Text = strReport;
                reportForm.MdiParent = _application.MainForm;
                reportForm.Show();
                return;
            };
            form.ShowDialog(_application.MainForm);
        }


        void ToolsCalibrate_Click(object sender, System.EventArgs e)
        {
            var form = new UtilityCalibrateForm();
            // Unlike the converter forms, the calibrate form takes its report callback through
            // Initialize and not through a ReportToUser event.
            form.Initialize(
                _application.AppSettings.ProjectFolder,
                report =>
                {
                    var reportForm = new TextReportForm();
                    reportForm.Text = report;
                    reportForm.MdiParent = _application.MainForm;
                    reportForm.Show();
                    return;
                });
            form.HelpRequested += (o, args) => _application.ShowHelpTopic();
            form.ShowDialog(_application.MainForm);
        }


        /// <summary>
        /// Runs one project headlessly: no user-interaction object is passed, and the remaining
        /// arguments are null and IntPtr.Zero. On failure, the result's message is written to
        /// status when one is given. The method returns true only when the result reports success.
        /// </summary>
        bool estimateProject(string project, IStatus status)
        {
            var result = CBCHBProject.EstimateProject(
                project,
                _application.LicenseManager,
                _application.AppSettings,
                null, // user interaction
                status,
                null,
                System.IntPtr.Zero);
            if (result.Failed() && null != status)
            {
                status.SetMessage(result.Message);
            }
            return result.Succeeded();
        }
    }
}
