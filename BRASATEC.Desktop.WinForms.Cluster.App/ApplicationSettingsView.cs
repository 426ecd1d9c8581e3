/*
 * Load copies each value from the shared application settings object into its matching control,
 * and Save writes the same twelve values back into that object. Save depends on Load having run
 * first, because Load is what fills the startup combo box with StartupOption values. The project
 * folder is trimmed in both directions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Application.Csv;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Forms.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    [ExcludeFromCodeCoverage]
    public partial class ApplicationSettingsView : UserControl, IWinFormsAppSettingsView
    {
        public ApplicationSettingsView()
        {
            InitializeComponent();
        }

        public void Save()
        {
            var settings = ClusterApplication.Instance.AppSettings;

            // Trimming here and on load keeps surrounding spaces out of the stored folder, so "
            // D:\Projects " is saved as "D:\Projects".
            settings.ProjectFolder = folderProject.Folder.Trim();
            settings.DataEditorFont = viewFontSelector.Font;
            settings.WriteGroupMeans = ckGroupMeans.Checked;
            settings.WriteGroupMembership = ckGroupMembership.Checked;
            settings.WriteEnsemble = ckEnsemble.Checked;
            settings.WriteLog = ckLog.Checked;
            settings.CurrentCulture = pickLocale.CurrentCulture;
            settings.ShowBuildWindow = _showBuildWindowCheckBox.Checked;
            settings.ShowSortedDeviations = ckShowSortedDeviations.Checked;
            settings.TabulateAllSolutions = ckTabulateAllSolutions.Checked;
            // The unboxing cast needs a selected item whose value is a StartupOption, which exists
            // only after Load has filled the combo box.
            settings.StartupOption = (StartupOption) cbStartupOption.SelectedValue;
            settings.UpdateCheckOption = viewUpdateCheckOption.Option;
        }

        /// <summary>
        /// This handler is attached to the Load event in InitializeComponent.
        /// </summary>
        private void ApplicationSettingsView_Load(object sender, EventArgs e)
        {
            // Load settings from model into View components.
            var settings = ClusterApplication.Instance.AppSettings;

            folderProject.Folder = settings.ProjectFolder.Trim();
            viewFontSelector.Font = settings.DataEditorFont;
            ckGroupMeans.Checked = settings.WriteGroupMeans;
            ckGroupMembership.Checked = settings.WriteGroupMembership;
            ckEnsemble.Checked = settings.WriteEnsemble;
            ckLog.Checked = settings.WriteLog;
            pickLocale.CurrentCulture = settings.CurrentCulture;
            _showBuildWindowCheckBox.Checked = settings.ShowBuildWindow;
            ckShowSortedDeviations.Checked = settings.ShowSortedDeviations;
            ckTabulateAllSolutions.Checked = settings.TabulateAllSolutions;

            // The helper receives the combo box by ref, along with every StartupOption value. The
            // items must be in place before the next line, because SelectedValue can only match an
            // item that already exists.
            ComboBoxHelper<StartupOption>.CreateHelpers(ref cbStartupOption, EnumerationExtensions.GetValues<StartupOption>());
            cbStartupOption.SelectedValue = settings.StartupOption;

            viewUpdateCheckOption.Option = settings.UpdateCheckOption;
        }
    }
}
