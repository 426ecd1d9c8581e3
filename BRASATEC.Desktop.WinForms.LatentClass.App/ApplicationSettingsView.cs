/*
 * Copies the application's global settings object into a set of grouped input controls when the
 * control loads, and writes the control values back into the same object when Save is called. Load
 * and Save pair up field by field and use the same settings instance, so any field added to one
 * needs a matching line in the other. Save expects Load to have run first, because the startup
 * combo box gets its items only during Load.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.LatentClass.App
{
    [ExcludeFromCodeCoverage]
    public class ApplicationSettingsView : UserControl, IWinFormsAppSettingsView
    {
        private IContainer components = null;

        public ApplicationSettingsView()
        {
            InitializeComponent();
        }

        // Save changes from the settings view.
        public void Save()
        {
            // Get application settings.
            var settings = CbcLatentClassApplication.Instance.AppSettings;

            // Get view settings.
            settings.ProjectFolder = folderProject.Folder.Trim();
            // These four keys must match the keys read back in the Load handler exactly, or a
            // saved choice will not come back as checked.
            settings.SetFileOption("CSV", ckCSV.Checked);
            settings.SetFileOption("PROB", ckPROB.Checked);
            settings.SetFileOption("INDV", ckINDV.Checked);
            settings.SetFileOption("LAY", ckLAY.Checked);
            settings.CurrentCulture = pickLocale.CurrentCulture;
            settings.ShowBuildWindow = _showBuildWindowCheckBox.Checked;
            // SelectedValue is unboxed straight to the enum, so an item must already be selected.
            // That holds after Load sets it.
            settings.StartupOption = (StartupOption) cbStartupOption.SelectedValue;
            settings.UpdateCheckOption = viewUpdateCheckOption.Option;
            settings.DataEditorFont = viewFontSelector.Font;
        }

        /// <summary>
        /// InitializeComponent subscribes this handler to the Load event. The settings values
        /// therefore reach the controls only once the control has loaded.
        /// </summary>
        private void ApplicationSettingsView_Load(object sender, EventArgs e)
        {
            // Get application settings.
            var settings = CbcLatentClassApplication.Instance.AppSettings;

            // Get View settings.
            folderProject.Folder = settings.ProjectFolder.Trim();
            ckCSV.Checked = settings.GetFileOption("CSV");
            ckPROB.Checked = settings.GetFileOption("PROB");
            ckINDV.Checked = settings.GetFileOption("INDV");
            ckLAY.Checked = settings.GetFileOption("LAY");
            pickLocale.CurrentCulture = settings.CurrentCulture;
            _showBuildWindowCheckBox.Checked = settings.ShowBuildWindow;

            // The combo box is filled with every StartupOption value before the next line selects
            // one. Setting SelectedValue while the list is still empty would select nothing.
            ComboBoxHelper<StartupOption>
                .CreateHelpers(ref cbStartupOption, EnumerationExtensions.GetValues<StartupOption>());
            cbStartupOption.SelectedValue = settings.StartupOption;

            viewUpdateCheckOption.Option = settings.UpdateCheckOption;

            viewFontSelector.Font = settings.DataEditorFont;
        }

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal. On the finalizer path,
            // only the base class runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component design generated code
        /// <summary>
        /// Stacks six group panels down the control, each anchored so it stretches with the width.
        /// </summary>
        private void InitializeComponent()
        {
            groupOutput = new GroupPanel();
            ckLAY = new CheckBox();
            ckINDV = new CheckBox();
            ckPROB = new CheckBox();
            ckCSV = new CheckBox();
            lblOutputFiles = new Label();
            groupProjectFolder = new GroupPanel();
            folderProject = new FolderBrowser();
            lblProjectFolder = new Label();
            groupLocale = new GroupPanel();
            pickLocale = new Desktop.WinForms.Application.Csv.CsvCulturePicker();
            lblCSVData = new Label();
            groupStartup = new GroupPanel();
            viewUpdateCheckOption = new Forms.Controls.VersionUpdateOptionView();
            label1 = new Label();
            cbStartupOption = new ComboBox();
            groupFont = new GroupPanel();
            viewFontSelector = new FontSelectionView();
            _buildWindowGroupPanel = new GroupPanel();
            _showBuildWindowCheckBox = new CheckBox();
            groupOutput.SuspendLayout();
            groupProjectFolder.SuspendLayout();
            groupLocale.SuspendLayout();
            groupStartup.SuspendLayout();
            groupFont.SuspendLayout();
            _buildWindowGroupPanel.SuspendLayout();
            SuspendLayout();
            // 
            // groupOutput
            // 
            groupOutput.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            groupOutput.BackColor = SystemColors.Window;
            groupOutput.Controls.Add(ckLAY);
            groupOutput.Controls.Add(ckINDV);
            groupOutput.Controls.Add(ckPROB);
            groupOutput.Controls.Add(ckCSV);
            groupOutput.Controls.Add(lblOutputFiles);
            groupOutput.Location = new Point(0, 70);
            groupOutput.Margin = new Padding(0, 5, 0, 0);
            groupOutput.Name = "groupOutput";
            groupOutput.ShowClose = false;
            groupOutput.Size = new Size(500, 160);
            groupOutput.TabIndex = 1;
            groupOutput.TabStop = false;
            groupOutput.Text = "Estimation Output Files";
            // 
            // ckLAY
            // 
            ckLAY.AutoSize = true;
            ckLAY.Location = new Point(8, 108);
            ckLAY.Name = "ckLAY";
            ckLAY.Size = new Size(195, 17);
            ckLAY.TabIndex = 4;
            ckLAY.Text = "Layout file for online simulator (XML)";
            // 
            // ckINDV
            // 
            ckINDV.AutoSize = true;
            ckINDV.Location = new Point(8, 85);
            ckINDV.Name = "ckINDV";
            ckINDV.Size = new Size(261, 17);
            ckINDV.TabIndex = 3;
            ckINDV.Text = "Pseudo individual-level part-worth estimates (CSV)";
            // 
            // ckPROB
            // 
            ckPROB.AutoSize = true;
            ckPROB.Location = new Point(8, 62);
            ckPROB.Name = "ckPROB";
            ckPROB.Size = new Size(240, 17);
            ckPROB.TabIndex = 2;
            ckPROB.Text = "Respondent membership && probabilities (CSV)";
            // 
            // ckCSV
            // 
            ckCSV.AutoSize = true;
            ckCSV.Location = new Point(8, 39);
            ckCSV.Name = "ckCSV";
            ckCSV.Size = new Size(182, 17);
            ckCSV.TabIndex = 1;
            ckCSV.Text = "Group part-worth estimates (CSV)";
            // 
            // lblOutputFiles
            // 
            lblOutputFiles.AutoSize = true;
            lblOutputFiles.Location = new Point(0, 20);
            lblOutputFiles.Margin = new Padding(6, 0, 6, 0);
            lblOutputFiles.Name = "lblOutputFiles";
            lblOutputFiles.Size = new Size(232, 13);
            lblOutputFiles.TabIndex = 0;
            lblOutputFiles.Text = "Create the following files during/after estimation:";
            // 
            // groupProjectFolder
            // 
            groupProjectFolder.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            groupProjectFolder.BackColor = SystemColors.Window;
            groupProjectFolder.Controls.Add(folderProject);
            groupProjectFolder.Controls.Add(lblProjectFolder);
            groupProjectFolder.Location = new Point(0, 0);
            groupProjectFolder.Margin = new Padding(0, 5, 0, 0);
            groupProjectFolder.Name = "groupProjectFolder";
            groupProjectFolder.ShowClose = false;
            groupProjectFolder.Size = new Size(500, 65);
            groupProjectFolder.TabIndex = 0;
            groupProjectFolder.TabStop = false;
            groupProjectFolder.Text = "Project Folder";
            // 
            // folderProject
            // 
            folderProject.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            folderProject.BrowseButtonText = "Browse...";
            folderProject.BrowseDialogTitle = "Select default project folder";
            folderProject.DefaultFolder = "";
            folderProject.Folder = "";
            folderProject.Location = new Point(8, 39);
            folderProject.Name = "folderProject";
            folderProject.Size = new Size(489, 24);
            folderProject.TabIndex = 1;
            // 
            // lblProjectFolder
            // 
            lblProjectFolder.Location = new Point(0, 20);
            lblProjectFolder.Name = "lblProjectFolder";
            lblProjectFolder.Size = new Size(288, 16);
            lblProjectFolder.TabIndex = 0;
            lblProjectFolder.Text = "Use this folder as the default for new projects:";
            // 
            // groupLocale
            // 
            groupLocale.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            groupLocale.BackColor = SystemColors.Window;
            groupLocale.Controls.Add(pickLocale);
            groupLocale.Controls.Add(lblCSVData);
            groupLocale.Location = new Point(0, 235);
            groupLocale.Margin = new Padding(0, 5, 0, 0);
            groupLocale.Name = "groupLocale";
            groupLocale.ShowClose = false;
            groupLocale.Size = new Size(500, 100);
            groupLocale.TabIndex = 2;
            groupLocale.TabStop = false;
            groupLocale.Text = "CSV Data Format";
            // 
            // pickLocale
            // 
            pickLocale.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            pickLocale.CurrentCulture = null;
            pickLocale.Location = new Point(8, 36);
            pickLocale.Name = "pickLocale";
            pickLocale.Size = new Size(489, 60);
            pickLocale.TabIndex = 1;
            // 
            // lblCSVData
            // 
            lblCSVData.AutoSize = true;
            lblCSVData.Location = new Point(0, 20);
            lblCSVData.Name = "lblCSVData";
            lblCSVData.Size = new Size(405, 13);
            lblCSVData.TabIndex = 0;
            lblCSVData.Text = "Read/write CSV data using this locale (See Windows Control Panel for regional info):";
            // 
            // groupStartup
            // 
            groupStartup.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            groupStartup.BackColor = SystemColors.Window;
            groupStartup.Controls.Add(viewUpdateCheckOption);
            groupStartup.Controls.Add(label1);
            groupStartup.Controls.Add(cbStartupOption);
            groupStartup.Location = new Point(0, 409);
            groupStartup.Margin = new Padding(0, 5, 0, 0);
            groupStartup.Name = "groupStartup";
            groupStartup.ShowClose = false;
            groupStartup.Size = new Size(500, 75);
            groupStartup.TabIndex = 4;
            groupStartup.TabStop = false;
            groupStartup.Text = "Startup Options";
            // 
            // viewUpdateCheckOption
            // 
            viewUpdateCheckOption.Location = new Point(8, 50);
            viewUpdateCheckOption.Name = "viewUpdateCheckOption";
            viewUpdateCheckOption.Size = new Size(281, 21);
            viewUpdateCheckOption.TabIndex = 2;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(7, 26);
            label1.Name = "label1";
            label1.Size = new Size(128, 13);
            label1.TabIndex = 0;
            label1.Text = "When the software starts,";
            // 
            // cbStartupOption
            // 
            cbStartupOption.DropDownStyle = ComboBoxStyle.DropDownList;
            cbStartupOption.FormattingEnabled = true;
            cbStartupOption.Location = new Point(139, 23);
            cbStartupOption.Name = "cbStartupOption";
            cbStartupOption.Size = new Size(247, 21);
            cbStartupOption.TabIndex = 1;
            // 
            // groupFont
            // 
            groupFont.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            groupFont.BackColor = SystemColors.Window;
            groupFont.Controls.Add(viewFontSelector);
            groupFont.Location = new Point(0, 490);
            groupFont.Margin = new Padding(0, 5, 0, 0);
            groupFont.Name = "groupFont";
            groupFont.ShowClose = false;
            groupFont.Size = new Size(500, 65);
            groupFont.TabIndex = 5;
            groupFont.TabStop = false;
            groupFont.Text = "Text Window Font";
            // 
            // viewFontSelector
            // 
            viewFontSelector.Location = new Point(3, 23);
            viewFontSelector.Name = "viewFontSelector";
            viewFontSelector.Size = new Size(500, 23);
            viewFontSelector.TabIndex = 0;
            // 
            // _buildWindowGroupPanel
            // 
            _buildWindowGroupPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            _buildWindowGroupPanel.BackColor = SystemColors.Window;
            _buildWindowGroupPanel.Controls.Add(_showBuildWindowCheckBox);
            _buildWindowGroupPanel.Location = new Point(0, 339);
            _buildWindowGroupPanel.Margin = new Padding(0, 5, 0, 0);
            _buildWindowGroupPanel.Name = "_buildWindowGroupPanel";
            _buildWindowGroupPanel.ShowClose = false;
            _buildWindowGroupPanel.Size = new Size(500, 65);
            _buildWindowGroupPanel.TabIndex = 3;
            _buildWindowGroupPanel.TabStop = false;
            _buildWindowGroupPanel.Text = "Build Window";
            // 
            // _showBuildWindowCheckBox
            // 
            _showBuildWindowCheckBox.AutoSize = true;
            _showBuildWindowCheckBox.Location = new Point(8, 23);
            _showBuildWindowCheckBox.Name = "_showBuildWindowCheckBox";
            _showBuildWindowCheckBox.Size = new Size(433, 17);
            _showBuildWindowCheckBox.TabIndex = 0;
            _showBuildWindowCheckBox.Text = "Always show build window (if false, it will still be shown when a warning or error occurs)";
            // 
            // ApplicationSettingsView
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(_buildWindowGroupPanel);
            Controls.Add(groupFont);
            Controls.Add(groupStartup);
            Controls.Add(groupLocale);
            Controls.Add(groupProjectFolder);
            Controls.Add(groupOutput);
            Name = "ApplicationSettingsView";
            Size = new Size(500, 555);
            Load += ApplicationSettingsView_Load;
            groupOutput.ResumeLayout(false);
            groupOutput.PerformLayout();
            groupProjectFolder.ResumeLayout(false);
            groupLocale.ResumeLayout(false);
            groupLocale.PerformLayout();
            groupStartup.ResumeLayout(false);
            groupStartup.PerformLayout();
            groupFont.ResumeLayout(false);
            _buildWindowGroupPanel.ResumeLayout(false);
            _buildWindowGroupPanel.PerformLayout();
            ResumeLayout(false);
        }
        private GroupPanel groupOutput;
        private CheckBox ckPROB;
        private CheckBox ckCSV;
        private Label lblOutputFiles;
        private CheckBox ckLAY;
        private CheckBox ckINDV;
        private GroupPanel groupProjectFolder;
        private FolderBrowser folderProject;
        private Label lblProjectFolder;
        private GroupPanel groupLocale;
        private Desktop.WinForms.Application.Csv.CsvCulturePicker pickLocale;
        private Label lblCSVData;
        private GroupPanel groupStartup;
        private Forms.Controls.VersionUpdateOptionView viewUpdateCheckOption;
        private Label label1;
        private ComboBox cbStartupOption;
        private GroupPanel groupFont;
        private FontSelectionView viewFontSelector;
        private GroupPanel _buildWindowGroupPanel;
        private CheckBox _showBuildWindowCheckBox;
        #endregion
    }
}
