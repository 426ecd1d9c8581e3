namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    partial class ApplicationSettingsView : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupOutputFiles = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.ckEnsemble = new System.Windows.Forms.CheckBox();
            this.ckGroupMeans = new System.Windows.Forms.CheckBox();
            this.ckGroupMembership = new System.Windows.Forms.CheckBox();
            this.ckLog = new System.Windows.Forms.CheckBox();
            this.lblOutputFiles = new System.Windows.Forms.Label();
            this.groupReportOptions = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.ckTabulateAllSolutions = new System.Windows.Forms.CheckBox();
            this.ckShowSortedDeviations = new System.Windows.Forms.CheckBox();
            this.groupProjectFolder = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.folderProject = new BRASATEC.Desktop.WinForms.Application.FolderBrowser();
            this.lblProjectFolder = new System.Windows.Forms.Label();
            this.groupFont = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.viewFontSelector = new BRASATEC.Desktop.WinForms.Core.FontSelectionView();
            this.groupStartup = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.viewUpdateCheckOption = new BRASATEC.Forms.Controls.VersionUpdateOptionView();
            this.label1 = new System.Windows.Forms.Label();
            this.cbStartupOption = new System.Windows.Forms.ComboBox();
            this.groupPanel1 = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.pickLocale = new BRASATEC.Desktop.WinForms.Application.Csv.CsvCulturePicker();
            this.label2 = new System.Windows.Forms.Label();
            this._buildWindowGroupPanel = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this._showBuildWindowCheckBox = new System.Windows.Forms.CheckBox();
            this.groupOutputFiles.SuspendLayout();
            this.groupReportOptions.SuspendLayout();
            this.groupProjectFolder.SuspendLayout();
            this.groupFont.SuspendLayout();
            this.groupStartup.SuspendLayout();
            this.groupPanel1.SuspendLayout();
            this._buildWindowGroupPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupOutputFiles
            // 
            this.groupOutputFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupOutputFiles.BackColor = System.Drawing.SystemColors.Window;
            this.groupOutputFiles.Controls.Add(this.ckEnsemble);
            this.groupOutputFiles.Controls.Add(this.ckGroupMeans);
            this.groupOutputFiles.Controls.Add(this.ckGroupMembership);
            this.groupOutputFiles.Controls.Add(this.ckLog);
            this.groupOutputFiles.Controls.Add(this.lblOutputFiles);
            this.groupOutputFiles.Location = new System.Drawing.Point(0, 70);
            this.groupOutputFiles.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupOutputFiles.Name = "groupOutputFiles";
            this.groupOutputFiles.ShowClose = false;
            this.groupOutputFiles.Size = new System.Drawing.Size(500, 130);
            this.groupOutputFiles.TabIndex = 1;
            this.groupOutputFiles.TabStop = false;
            this.groupOutputFiles.Text = "Output Files";
            // 
            // ckEnsemble
            // 
            this.ckEnsemble.AutoSize = true;
            this.ckEnsemble.Location = new System.Drawing.Point(10, 84);
            this.ckEnsemble.Name = "ckEnsemble";
            this.ckEnsemble.Size = new System.Drawing.Size(149, 17);
            this.ckEnsemble.TabIndex = 3;
            this.ckEnsemble.Text = "Ensemble solutions (*.csv)";
            // 
            // ckGroupMeans
            // 
            this.ckGroupMeans.AutoSize = true;
            this.ckGroupMeans.Location = new System.Drawing.Point(10, 38);
            this.ckGroupMeans.Name = "ckGroupMeans";
            this.ckGroupMeans.Size = new System.Drawing.Size(164, 17);
            this.ckGroupMeans.TabIndex = 1;
            this.ckGroupMeans.Text = "Group mean estimates (*.csv)";
            // 
            // ckGroupMembership
            // 
            this.ckGroupMembership.AutoSize = true;
            this.ckGroupMembership.Location = new System.Drawing.Point(10, 61);
            this.ckGroupMembership.Name = "ckGroupMembership";
            this.ckGroupMembership.Size = new System.Drawing.Size(142, 17);
            this.ckGroupMembership.TabIndex = 2;
            this.ckGroupMembership.Text = "Case membership (*.csv)";
            // 
            // ckLog
            // 
            this.ckLog.AutoSize = true;
            this.ckLog.Location = new System.Drawing.Point(10, 107);
            this.ckLog.Name = "ckLog";
            this.ckLog.Size = new System.Drawing.Size(132, 17);
            this.ckLog.TabIndex = 4;
            this.ckLog.Text = "Clustering log file (*.log)";
            // 
            // lblOutputFiles
            // 
            this.lblOutputFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOutputFiles.AutoSize = true;
            this.lblOutputFiles.Location = new System.Drawing.Point(7, 20);
            this.lblOutputFiles.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblOutputFiles.Name = "lblOutputFiles";
            this.lblOutputFiles.Size = new System.Drawing.Size(391, 13);
            this.lblOutputFiles.TabIndex = 0;
            this.lblOutputFiles.Text = "In addition to the standard output, create the following files during/after clust" +
                "ering:";
            // 
            // groupReportOptions
            // 
            this.groupReportOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupReportOptions.BackColor = System.Drawing.SystemColors.Window;
            this.groupReportOptions.Controls.Add(this.ckTabulateAllSolutions);
            this.groupReportOptions.Controls.Add(this.ckShowSortedDeviations);
            this.groupReportOptions.Location = new System.Drawing.Point(0, 380);
            this.groupReportOptions.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupReportOptions.Name = "groupReportOptions";
            this.groupReportOptions.ShowClose = false;
            this.groupReportOptions.Size = new System.Drawing.Size(500, 80);
            this.groupReportOptions.TabIndex = 4;
            this.groupReportOptions.TabStop = false;
            this.groupReportOptions.Text = "Report Options";
            // 
            // ckTabulateAllSolutions
            // 
            this.ckTabulateAllSolutions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckTabulateAllSolutions.AutoSize = true;
            this.ckTabulateAllSolutions.Location = new System.Drawing.Point(8, 49);
            this.ckTabulateAllSolutions.Name = "ckTabulateAllSolutions";
            this.ckTabulateAllSolutions.Size = new System.Drawing.Size(162, 17);
            this.ckTabulateAllSolutions.TabIndex = 1;
            this.ckTabulateAllSolutions.Text = "Tabulate all pairs of solutions";
            // 
            // ckShowSortedDeviations
            // 
            this.ckShowSortedDeviations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckShowSortedDeviations.AutoSize = true;
            this.ckShowSortedDeviations.Location = new System.Drawing.Point(8, 26);
            this.ckShowSortedDeviations.Name = "ckShowSortedDeviations";
            this.ckShowSortedDeviations.Size = new System.Drawing.Size(223, 17);
            this.ckShowSortedDeviations.TabIndex = 0;
            this.ckShowSortedDeviations.Text = "Show sorted deviations from grand means";
            // 
            // groupProjectFolder
            // 
            this.groupProjectFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupProjectFolder.BackColor = System.Drawing.SystemColors.Window;
            this.groupProjectFolder.Controls.Add(this.folderProject);
            this.groupProjectFolder.Controls.Add(this.lblProjectFolder);
            this.groupProjectFolder.Location = new System.Drawing.Point(0, 0);
            this.groupProjectFolder.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupProjectFolder.Name = "groupProjectFolder";
            this.groupProjectFolder.ShowClose = false;
            this.groupProjectFolder.Size = new System.Drawing.Size(500, 65);
            this.groupProjectFolder.TabIndex = 0;
            this.groupProjectFolder.TabStop = false;
            this.groupProjectFolder.Text = "Project Folder";
            // 
            // folderProject
            // 
            this.folderProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.folderProject.BrowseButtonText = "Browse...";
            this.folderProject.BrowseDialogTitle = "Select default project folder";
            this.folderProject.DefaultFolder = "";
            this.folderProject.Folder = "";
            this.folderProject.Location = new System.Drawing.Point(8, 39);
            this.folderProject.Name = "folderProject";
            this.folderProject.Size = new System.Drawing.Size(489, 24);
            this.folderProject.TabIndex = 1;
            // 
            // lblProjectFolder
            // 
            this.lblProjectFolder.Location = new System.Drawing.Point(0, 20);
            this.lblProjectFolder.Name = "lblProjectFolder";
            this.lblProjectFolder.Size = new System.Drawing.Size(288, 16);
            this.lblProjectFolder.TabIndex = 0;
            this.lblProjectFolder.Text = "Use this folder as the default for new projects:";
            // 
            // groupFont
            // 
            this.groupFont.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupFont.BackColor = System.Drawing.SystemColors.Window;
            this.groupFont.Controls.Add(this.viewFontSelector);
            this.groupFont.Location = new System.Drawing.Point(0, 545);
            this.groupFont.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupFont.Name = "groupFont";
            this.groupFont.ShowClose = false;
            this.groupFont.Size = new System.Drawing.Size(500, 65);
            this.groupFont.TabIndex = 6;
            this.groupFont.TabStop = false;
            this.groupFont.Text = "Text Window Font";
            // 
            // viewFontSelector
            // 
            this.viewFontSelector.Location = new System.Drawing.Point(3, 23);
            this.viewFontSelector.Name = "viewFontSelector";
            this.viewFontSelector.Size = new System.Drawing.Size(500, 23);
            this.viewFontSelector.TabIndex = 0;
            // 
            // groupStartup
            // 
            this.groupStartup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupStartup.BackColor = System.Drawing.SystemColors.Window;
            this.groupStartup.Controls.Add(this.viewUpdateCheckOption);
            this.groupStartup.Controls.Add(this.label1);
            this.groupStartup.Controls.Add(this.cbStartupOption);
            this.groupStartup.Location = new System.Drawing.Point(0, 465);
            this.groupStartup.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupStartup.Name = "groupStartup";
            this.groupStartup.ShowClose = false;
            this.groupStartup.Size = new System.Drawing.Size(500, 75);
            this.groupStartup.TabIndex = 5;
            this.groupStartup.TabStop = false;
            this.groupStartup.Text = "Startup Options";
            // 
            // viewUpdateCheckOption
            // 
            this.viewUpdateCheckOption.Location = new System.Drawing.Point(8, 50);
            this.viewUpdateCheckOption.Name = "viewUpdateCheckOption";
            this.viewUpdateCheckOption.Size = new System.Drawing.Size(281, 21);
            this.viewUpdateCheckOption.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "When the software starts,";
            // 
            // cbStartupOption
            // 
            this.cbStartupOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartupOption.FormattingEnabled = true;
            this.cbStartupOption.Location = new System.Drawing.Point(139, 23);
            this.cbStartupOption.Name = "cbStartupOption";
            this.cbStartupOption.Size = new System.Drawing.Size(247, 21);
            this.cbStartupOption.TabIndex = 1;
            // 
            // groupPanel1
            // 
            this.groupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.groupPanel1.Controls.Add(this.pickLocale);
            this.groupPanel1.Controls.Add(this.label2);
            this.groupPanel1.Location = new System.Drawing.Point(0, 205);
            this.groupPanel1.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.ShowClose = false;
            this.groupPanel1.Size = new System.Drawing.Size(500, 100);
            this.groupPanel1.TabIndex = 2;
            this.groupPanel1.TabStop = false;
            this.groupPanel1.Text = "CSV Data Format";
            // 
            // pickLocale
            // 
            this.pickLocale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pickLocale.CurrentCulture = null;
            this.pickLocale.Location = new System.Drawing.Point(8, 36);
            this.pickLocale.Name = "pickLocale";
            this.pickLocale.Size = new System.Drawing.Size(489, 60);
            this.pickLocale.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(405, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Read/write CSV data using this locale (See Windows Control Panel for regional inf" +
                "o):";
            // 
            // _buildWindowGroupPanel
            // 
            this._buildWindowGroupPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._buildWindowGroupPanel.BackColor = System.Drawing.SystemColors.Window;
            this._buildWindowGroupPanel.Controls.Add(this._showBuildWindowCheckBox);
            this._buildWindowGroupPanel.Location = new System.Drawing.Point(0, 309);
            this._buildWindowGroupPanel.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._buildWindowGroupPanel.Name = "_buildWindowGroupPanel";
            this._buildWindowGroupPanel.ShowClose = false;
            this._buildWindowGroupPanel.Size = new System.Drawing.Size(500, 65);
            this._buildWindowGroupPanel.TabIndex = 3;
            this._buildWindowGroupPanel.TabStop = false;
            this._buildWindowGroupPanel.Text = "Build Window";
            // 
            // _showBuildWindowCheckBox
            // 
            this._showBuildWindowCheckBox.AutoSize = true;
            this._showBuildWindowCheckBox.Location = new System.Drawing.Point(8, 23);
            this._showBuildWindowCheckBox.Name = "_showBuildWindowCheckBox";
            this._showBuildWindowCheckBox.Size = new System.Drawing.Size(433, 17);
            this._showBuildWindowCheckBox.TabIndex = 0;
            this._showBuildWindowCheckBox.Text = "Always show build window (if false, it will still be shown when a warning or erro" +
                "r occurs)";
            // 
            // ApplicationSettingsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._buildWindowGroupPanel);
            this.Controls.Add(this.groupPanel1);
            this.Controls.Add(this.groupStartup);
            this.Controls.Add(this.groupFont);
            this.Controls.Add(this.groupProjectFolder);
            this.Controls.Add(this.groupReportOptions);
            this.Controls.Add(this.groupOutputFiles);
            this.Name = "ApplicationSettingsView";
            this.Size = new System.Drawing.Size(500, 610);
            this.Load += new System.EventHandler(this.ApplicationSettingsView_Load);
            this.groupOutputFiles.ResumeLayout(false);
            this.groupOutputFiles.PerformLayout();
            this.groupReportOptions.ResumeLayout(false);
            this.groupReportOptions.PerformLayout();
            this.groupProjectFolder.ResumeLayout(false);
            this.groupFont.ResumeLayout(false);
            this.groupStartup.ResumeLayout(false);
            this.groupStartup.PerformLayout();
            this.groupPanel1.ResumeLayout(false);
            this.groupPanel1.PerformLayout();
            this._buildWindowGroupPanel.ResumeLayout(false);
            this._buildWindowGroupPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupOutputFiles;
        private System.Windows.Forms.CheckBox ckGroupMeans;
        private System.Windows.Forms.CheckBox ckGroupMembership;
        private System.Windows.Forms.CheckBox ckEnsemble;
        private System.Windows.Forms.CheckBox ckLog;
        private System.Windows.Forms.Label lblOutputFiles;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupReportOptions;
        private System.Windows.Forms.CheckBox ckTabulateAllSolutions;
        private System.Windows.Forms.CheckBox ckShowSortedDeviations;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupProjectFolder;
        private BRASATEC.Desktop.WinForms.Application.FolderBrowser folderProject;
        private System.Windows.Forms.Label lblProjectFolder;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupFont;
        private BRASATEC.Desktop.WinForms.Core.FontSelectionView viewFontSelector;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupStartup;
        private BRASATEC.Forms.Controls.VersionUpdateOptionView viewUpdateCheckOption;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbStartupOption;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupPanel1;
        private BRASATEC.Desktop.WinForms.Application.Csv.CsvCulturePicker pickLocale;
        private System.Windows.Forms.Label label2;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel _buildWindowGroupPanel;
        private System.Windows.Forms.CheckBox _showBuildWindowCheckBox;
    }
}
