/*
 * Shows the application-wide settings in a set of controls and copies any edits back. When the
 * control loads, ApplicationSettingsView_Load reads the shared settings object from the
 * MdiApplication singleton and fills each control. Save later reads the same controls and writes
 * each value back to that same object. Both methods use the same three-letter keys for the
 * output-file check boxes, so a key added to one must be added to the other.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Application.Csv;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Forms.Controls;

namespace BRASATEC.Desktop.WinForms.CbcHb.App;

/// <summary>
///  Form used to show and edit settings that apply to the whole
///  application.
/// </summary>
[ExcludeFromCodeCoverage]
public class ApplicationSettingsView : UserControl, IWinFormsAppSettingsView
{
    /// <summary>
    ///  Initializes a new instance of the <see cref="ApplicationSettingsView" /> class.
    /// </summary>
    public ApplicationSettingsView() => InitializeComponent();

    /// <summary>
    /// Saves the values shown in the view to the application settings.
    /// </summary>
    public void Save()
    {
        // Maps the two radio buttons to a GraphData value. ExpAverages is chosen only when its
        // button is checked, and Normal in every other case.
        GraphData GetGraphData()
        {
            if (rdGraphNormal.Checked)
            {
                return GraphData.Normal;
            }

            if (rdGraphExpAverages.Checked)
            {
                return GraphData.ExpAverages;
            }

            // Reached when neither button is checked, for example after Load found a GraphData
            // value that has no button. Such a value is saved back as Normal.
            return GraphData.Normal;
        }

        // This is the same shared instance that Load reads from, and each line below assigns
        // directly onto it as it runs.
        var settings = MdiApplication<CbcHbApplication, ICbcHbApplicationSettings, ApplicationSettings,
            ApplicationSettingsView, ProjectForm, AdditionalApplicationMenuItems>.Instance.AppSettings;

        // Trimmed here as well as in Load, so leading or trailing spaces in the folder box are not
        // stored.
        settings.ProjectFolder = folderProject.Folder.Trim();
        settings.SetFileOption("HBU", ckHBU.Checked);
        settings.SetFileOption("CSV", ckCSV.Checked);
        settings.SetFileOption("STD", ckSTD.Checked);
        settings.SetFileOption("LAY", ckLAY.Checked);
        settings.SetFileOption("ALP", ckALP.Checked);
        settings.SetFileOption("BET", ckBET.Checked);
        settings.SetFileOption("COV", ckCOV.Checked);
        settings.SetFileOption("SUM", ckSUM.Checked);
        settings.SetFileOption("PRC", ckPRC.Checked);
        settings.SetFileOption("LOG", ckLOG.Checked);
        settings.SetFileOption("RES", ckRES.Checked);
        settings.CurrentCulture = pickLocale.CurrentCulture;
        settings.ShowBuildWindow = _showBuildWindowCheckBox.Checked;
        settings.GraphData = GetGraphData();
        // Unboxing SelectedValue needs an item to be selected. Load fills the list and selects the
        // stored option, so Save is expected to run after Load.
        settings.StartupOption = (StartupOption) cbStartupOption.SelectedValue;
        settings.UpdateCheckOption = viewUpdateCheckOption.Option;
        settings.DataEditorFont = viewFontSelector.Font;
    }

    /// <summary>
    /// Runs on the Load event, which InitializeComponent wires up. The controls therefore show the
    /// settings as they are when the view is first shown, not when it is constructed.
    /// </summary>
    private void ApplicationSettingsView_Load(object sender, EventArgs e)
    {
        // Checks the button that matches the stored value. Any other value leaves both buttons as
        // the designer created them, unchecked.
        void SetGraphData(GraphData graphData)
        {
            if (graphData == GraphData.Normal)
            {
                rdGraphNormal.Checked = true;
                return;
            }

            if (graphData == GraphData.ExpAverages)
            {
                rdGraphExpAverages.Checked = true;
            }
        }

        // Get the application settings (which are our settings).
        var settings = MdiApplication<CbcHbApplication, ICbcHbApplicationSettings, ApplicationSettings,
            ApplicationSettingsView, ProjectForm, AdditionalApplicationMenuItems>.Instance.AppSettings;

        // Project files folder.
        folderProject.Folder = settings.ProjectFolder.Trim();

        // Copy the included files options over.
        ckHBU.Checked = settings.GetFileOption("HBU");
        ckCSV.Checked = settings.GetFileOption("CSV");
        ckSTD.Checked = settings.GetFileOption("STD");
        ckLAY.Checked = settings.GetFileOption("LAY");
        ckALP.Checked = settings.GetFileOption("ALP");
        ckBET.Checked = settings.GetFileOption("BET");
        ckCOV.Checked = settings.GetFileOption("COV");
        ckSUM.Checked = settings.GetFileOption("SUM");
        ckPRC.Checked = settings.GetFileOption("PRC");
        ckLOG.Checked = settings.GetFileOption("LOG");
        ckRES.Checked = settings.GetFileOption("RES");
        pickLocale.CurrentCulture = settings.CurrentCulture;

        _showBuildWindowCheckBox.Checked = settings.ShowBuildWindow;
        SetGraphData(settings.GraphData);

        // Use the settings
        ComboBoxHelper<StartupOption>.CreateHelpers(ref cbStartupOption,
            EnumerationExtensions.GetValues<StartupOption>());
        // Must follow CreateHelpers, because the list has to hold the StartupOption values before
        // one of them can be selected by value.
        cbStartupOption.SelectedValue = settings.StartupOption;
        viewUpdateCheckOption.Option = settings.UpdateCheckOption;
        viewFontSelector.Font = settings.DataEditorFont;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if called from Dispose</param>
    protected override void Dispose(bool disposing)
    {
        // Disposes the container only when called through Dispose, not from a finalizer, and only
        // if it exists.
        if (disposing && (components is not null))
        {
            components.Dispose();
        }

        // Always runs, so that the base control disposes its child controls, including each group
        // panel added in InitializeComponent.
        base.Dispose(disposing);
    }

    #region Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope")]
    private void InitializeComponent()
    {
        groupProjectFolder = new GroupPanel();
        folderProject = new FolderBrowser();
        lblProjectFolder = new Label();
        groupFont = new GroupPanel();
        viewFontSelector = new FontSelectionView();
        groupLocale = new GroupPanel();
        pickLocale = new CsvCulturePicker();
        lblCSVData = new Label();
        groupOutput = new GroupPanel();
        ckRES = new CheckBox();
        ckLOG = new CheckBox();
        ckHBU = new CheckBox();
        ckPRC = new CheckBox();
        ckSUM = new CheckBox();
        ckCOV = new CheckBox();
        ckBET = new CheckBox();
        ckALP = new CheckBox();
        ckLAY = new CheckBox();
        ckSTD = new CheckBox();
        ckCSV = new CheckBox();
        lblOutputFiles = new Label();
        groupGraph = new GroupPanel();
        rdGraphExpAverages = new RadioButton();
        rdGraphNormal = new RadioButton();
        groupStartup = new GroupPanel();
        viewUpdateCheckOption = new VersionUpdateOptionView();
        label1 = new Label();
        cbStartupOption = new ComboBox();
        _buildWindowGroupPanel = new GroupPanel();
        _showBuildWindowCheckBox = new CheckBox();
        groupProjectFolder.SuspendLayout();
        groupFont.SuspendLayout();
        groupLocale.SuspendLayout();
        groupOutput.SuspendLayout();
        groupGraph.SuspendLayout();
        groupStartup.SuspendLayout();
        _buildWindowGroupPanel.SuspendLayout();
        SuspendLayout();
        // 
        // groupProjectFolder
        // 
        groupProjectFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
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
        folderProject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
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
        // groupFont
        // 
        groupFont.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupFont.BackColor = SystemColors.Window;
        groupFont.Controls.Add(viewFontSelector);
        groupFont.Location = new Point(0, 660);
        groupFont.Margin = new Padding(0, 5, 0, 0);
        groupFont.Name = "groupFont";
        groupFont.ShowClose = false;
        groupFont.Size = new Size(500, 65);
        groupFont.TabIndex = 6;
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
        // groupLocale
        // 
        groupLocale.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupLocale.BackColor = SystemColors.Window;
        groupLocale.Controls.Add(pickLocale);
        groupLocale.Controls.Add(lblCSVData);
        groupLocale.Location = new Point(0, 335);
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
        pickLocale.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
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
        // groupOutput
        // 
        groupOutput.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupOutput.BackColor = SystemColors.Window;
        groupOutput.Controls.Add(ckRES);
        groupOutput.Controls.Add(ckLOG);
        groupOutput.Controls.Add(ckHBU);
        groupOutput.Controls.Add(ckPRC);
        groupOutput.Controls.Add(ckSUM);
        groupOutput.Controls.Add(ckCOV);
        groupOutput.Controls.Add(ckBET);
        groupOutput.Controls.Add(ckALP);
        groupOutput.Controls.Add(ckLAY);
        groupOutput.Controls.Add(ckSTD);
        groupOutput.Controls.Add(ckCSV);
        groupOutput.Controls.Add(lblOutputFiles);
        groupOutput.Location = new Point(0, 70);
        groupOutput.Margin = new Padding(0, 5, 0, 0);
        groupOutput.Name = "groupOutput";
        groupOutput.ShowClose = false;
        groupOutput.Size = new Size(500, 260);
        groupOutput.TabIndex = 1;
        groupOutput.TabStop = false;
        groupOutput.Text = "Estimation Output Files";
        // 
        // ckRES
        // 
        ckRES.AutoSize = true;
        ckRES.Location = new Point(8, 240);
        ckRES.Name = "ckRES";
        ckRES.Size = new Size(247, 17);
        ckRES.TabIndex = 11;
        ckRES.Text = "Restart information of previous run (RESTART)";
        // 
        // ckLOG
        // 
        ckLOG.AutoSize = true;
        ckLOG.Location = new Point(8, 220);
        ckLOG.Name = "ckLOG";
        ckLOG.Size = new Size(138, 17);
        ckLOG.TabIndex = 10;
        ckLOG.Text = "Estimation history (LOG)";
        // 
        // ckHBU
        // 
        ckHBU.AutoSize = true;
        ckHBU.Location = new Point(8, 40);
        ckHBU.Name = "ckHBU";
        ckHBU.Size = new Size(227, 17);
        ckHBU.TabIndex = 1;
        ckHBU.Text = "Average part-worth estimates (HBU format)";
        // 
        // ckPRC
        // 
        ckPRC.AutoSize = true;
        ckPRC.Location = new Point(8, 180);
        ckPRC.Name = "ckPRC";
        ckPRC.Size = new Size(163, 17);
        ckPRC.TabIndex = 8;
        ckPRC.Text = "Prior covariance matrix (CSV)";
        // 
        // ckSUM
        // 
        ckSUM.AutoSize = true;
        ckSUM.Location = new Point(8, 200);
        ckSUM.Name = "ckSUM";
        ckSUM.Size = new Size(210, 17);
        ckSUM.TabIndex = 9;
        ckSUM.Text = "Summary estimates of population (TXT)";
        // 
        // ckCOV
        // 
        ckCOV.AutoSize = true;
        ckCOV.Location = new Point(8, 160);
        ckCOV.Name = "ckCOV";
        ckCOV.Size = new Size(337, 17);
        ckCOV.TabIndex = 7;
        ckCOV.Text = "Successive variance-covariance matrix of mean part-worths (CSV)";
        // 
        // ckBET
        // 
        ckBET.AutoSize = true;
        ckBET.Location = new Point(8, 140);
        ckBET.Name = "ckBET";
        ckBET.Size = new Size(237, 17);
        ckBET.TabIndex = 6;
        ckBET.Text = "Successive mean part-worth estimates (CSV)";
        // 
        // ckALP
        // 
        ckALP.AutoSize = true;
        ckALP.Location = new Point(8, 120);
        ckALP.Name = "ckALP";
        ckALP.Size = new Size(199, 17);
        ckALP.TabIndex = 5;
        ckALP.Text = "Successive estimates of alpha (CSV)";
        // 
        // ckLAY
        // 
        ckLAY.AutoSize = true;
        ckLAY.Location = new Point(8, 80);
        ckLAY.Name = "ckLAY";
        ckLAY.Size = new Size(213, 17);
        ckLAY.TabIndex = 3;
        ckLAY.Text = "Layout file for online simulator (LABELS)";
        // 
        // ckSTD
        // 
        ckSTD.AutoSize = true;
        ckSTD.Location = new Point(8, 100);
        ckSTD.Name = "ckSTD";
        ckSTD.Size = new Size(231, 17);
        ckSTD.TabIndex = 4;
        ckSTD.Text = "Standard deviations of random draws (CSV)";
        // 
        // ckCSV
        // 
        ckCSV.AutoSize = true;
        ckCSV.Location = new Point(8, 60);
        ckCSV.Name = "ckCSV";
        ckCSV.Size = new Size(193, 17);
        ckCSV.TabIndex = 2;
        ckCSV.Text = "Average part-worth estimates (CSV)";
        // 
        // lblOutputFiles
        // 
        lblOutputFiles.Location = new Point(0, 20);
        lblOutputFiles.Name = "lblOutputFiles";
        lblOutputFiles.Size = new Size(428, 16);
        lblOutputFiles.TabIndex = 0;
        lblOutputFiles.Text = "Create the following files during/after estimation:";
        // 
        // groupGraph
        // 
        groupGraph.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupGraph.BackColor = SystemColors.Window;
        groupGraph.Controls.Add(rdGraphExpAverages);
        groupGraph.Controls.Add(rdGraphNormal);
        groupGraph.Location = new Point(0, 510);
        groupGraph.Margin = new Padding(0, 5, 0, 0);
        groupGraph.Name = "groupGraph";
        groupGraph.ShowClose = false;
        groupGraph.Size = new Size(500, 65);
        groupGraph.TabIndex = 4;
        groupGraph.TabStop = false;
        groupGraph.Text = "Estimation Display";
        // 
        // rdGraphExpAverages
        // 
        rdGraphExpAverages.AutoSize = true;
        rdGraphExpAverages.Location = new Point(8, 42);
        rdGraphExpAverages.Name = "rdGraphExpAverages";
        rdGraphExpAverages.Size = new Size(247, 17);
        rdGraphExpAverages.TabIndex = 1;
        rdGraphExpAverages.Text = "Graph population exponential moving averages";
        // 
        // rdGraphNormal
        // 
        rdGraphNormal.AutoSize = true;
        rdGraphNormal.Location = new Point(8, 23);
        rdGraphNormal.Name = "rdGraphNormal";
        rdGraphNormal.Size = new Size(153, 17);
        rdGraphNormal.TabIndex = 0;
        rdGraphNormal.Text = "Graph population averages";
        // 
        // groupStartup
        // 
        groupStartup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupStartup.BackColor = SystemColors.Window;
        groupStartup.Controls.Add(viewUpdateCheckOption);
        groupStartup.Controls.Add(label1);
        groupStartup.Controls.Add(cbStartupOption);
        groupStartup.Location = new Point(0, 580);
        groupStartup.Margin = new Padding(0, 5, 0, 0);
        groupStartup.Name = "groupStartup";
        groupStartup.ShowClose = false;
        groupStartup.Size = new Size(500, 75);
        groupStartup.TabIndex = 5;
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
        // _buildWindowGroupPanel
        // 
        _buildWindowGroupPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        _buildWindowGroupPanel.BackColor = SystemColors.Window;
        _buildWindowGroupPanel.Controls.Add(_showBuildWindowCheckBox);
        _buildWindowGroupPanel.Location = new Point(0, 440);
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
        Controls.Add(groupStartup);
        Controls.Add(groupGraph);
        Controls.Add(groupOutput);
        Controls.Add(groupLocale);
        Controls.Add(groupFont);
        Controls.Add(groupProjectFolder);
        Name = "ApplicationSettingsView";
        Size = new Size(500, 725);
        Load += ApplicationSettingsView_Load;
        groupProjectFolder.ResumeLayout(false);
        groupFont.ResumeLayout(false);
        groupLocale.ResumeLayout(false);
        groupLocale.PerformLayout();
        groupOutput.ResumeLayout(false);
        groupOutput.PerformLayout();
        groupGraph.ResumeLayout(false);
        groupGraph.PerformLayout();
        groupStartup.ResumeLayout(false);
        groupStartup.PerformLayout();
        _buildWindowGroupPanel.ResumeLayout(false);
        _buildWindowGroupPanel.PerformLayout();
        ResumeLayout(false);
    } // InitializeComponent

    #endregion

    #region Private data

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer? components;

    /// <summary>
    /// These fields are nullable because InitializeComponent assigns them, from the constructor,
    /// rather than their declarations. Each one is set before Load or Save can run.
    /// </summary>
    private GroupPanel? groupProjectFolder;
    private Label? lblProjectFolder;
    private FolderBrowser? folderProject;
    private GroupPanel? groupFont;
    private GroupPanel? groupLocale;
    private CsvCulturePicker? pickLocale;
    private Label? lblCSVData;
    private GroupPanel? groupOutput;
    private CheckBox? ckRES;
    private CheckBox? ckLOG;
    private CheckBox? ckHBU;
    private CheckBox? ckPRC;
    private CheckBox? ckSUM;
    private CheckBox? ckCOV;
    private CheckBox? ckBET;
    private CheckBox? ckALP;
    private CheckBox? ckLAY;
    private CheckBox? ckSTD;
    private CheckBox? ckCSV;
    private Label? lblOutputFiles;
    private GroupPanel? groupGraph;
    private RadioButton? rdGraphExpAverages;
    private RadioButton? rdGraphNormal;
    private GroupPanel? groupStartup;
    private VersionUpdateOptionView? viewUpdateCheckOption;
    private Label? label1;
    private ComboBox? cbStartupOption;
    private FontSelectionView? viewFontSelector;
    private GroupPanel? _buildWindowGroupPanel;
    private CheckBox? _showBuildWindowCheckBox;

    #endregion
}
