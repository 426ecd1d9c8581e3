namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    partial class ProjectForm
    {
        private System.ComponentModel.IContainer components;
        private EstimationSettingsView ctrlEstimationSettings;
        private BRASATEC.Desktop.WinForms.Core.DoublePaneSelectView doublePaneSelectView;
        private BRASATEC.Desktop.WinForms.Application.StatusStripEx statusProject;
        private BRASATEC.Desktop.WinForms.Core.FileNameTextBoxExtender fileNameTextBoxExtender;
        private System.Windows.Forms.Button btBrowseDataFile;
        private System.Windows.Forms.Button btDataStatistics;
        private System.Windows.Forms.Button btViewDataFile;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripVarFilter;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupBoxDataFile;
        private System.Windows.Forms.Label lblRespDataFile;
        private System.Windows.Forms.MenuStrip menuProject;
        private System.Windows.Forms.TabPage tabPageData;
        private System.Windows.Forms.TabPage tabPageEstimationSettings;
        private System.Windows.Forms.TabPage tabPageFilters;
        private System.Windows.Forms.TabPage tabPageHome;
        private System.Windows.Forms.TextBox textBoxDataFile;
        private System.Windows.Forms.Timer timerQueryError;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysis;
        private System.Windows.Forms.ToolStripMenuItem menuItemAnalysisEstimate;
        private System.Windows.Forms.ToolStripMenuItem menuItemEdit;
        private System.Windows.Forms.ToolStripMenuItem menuItemFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileClose;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileSave;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileSaveAs;
        private System.Windows.Forms.ToolStripMenuItem menuItemTools;
        private System.Windows.Forms.ToolStripMenuItem menuItemToolsFixData;
        private System.Windows.Forms.ToolStripMenuItem menuItemViewDataFile;
        private System.Windows.Forms.ToolStripMenuItem menuUpdateVars;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorProject;
        private TradeWright.UI.Forms.TabControlExtra tabcontrolProject;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHome;
        private BRASATEC.Desktop.WinForms.Application.ProjectNotesView projectNotesView;
        private BRASATEC.Desktop.WinForms.Application.Controls.ProjectEstimationView projectEstimationView;

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectForm));
            this.tabcontrolProject = new TradeWright.UI.Forms.TabControlExtra();
            this.tabPageHome = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelHome = new System.Windows.Forms.TableLayoutPanel();
            this.projectNotesView = new BRASATEC.Desktop.WinForms.Application.ProjectNotesView();
            this.projectEstimationView = new BRASATEC.Desktop.WinForms.Application.Controls.ProjectEstimationView();
            this.tabPageData = new System.Windows.Forms.TabPage();
            this.groupBoxDataFile = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.lblRespDataFile = new System.Windows.Forms.Label();
            this.btBrowseDataFile = new System.Windows.Forms.Button();
            this.textBoxDataFile = new System.Windows.Forms.TextBox();
            this.btViewDataFile = new System.Windows.Forms.Button();
            this.btDataStatistics = new System.Windows.Forms.Button();
            this.tabPageFilters = new System.Windows.Forms.TabPage();
            this.doublePaneSelectView = new BRASATEC.Desktop.WinForms.Core.DoublePaneSelectView();
            this.contextMenuStripVarFilter = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuUpdateVars = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPageEstimationSettings = new System.Windows.Forms.TabPage();
            this.ctrlEstimationSettings = new EstimationSettingsView();
            this.menuProject = new System.Windows.Forms.MenuStrip();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorProject = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemViewDataFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAnalysis = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAnalysisEstimate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemToolsFixData = new System.Windows.Forms.ToolStripMenuItem();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.fileNameTextBoxExtender = new BRASATEC.Desktop.WinForms.Core.FileNameTextBoxExtender(this.components);
            this.timerQueryError = new System.Windows.Forms.Timer(this.components);
            this.statusProject = new BRASATEC.Desktop.WinForms.Application.StatusStripEx();
            this.tabcontrolProject.SuspendLayout();
            this.tabPageHome.SuspendLayout();
            this.tableLayoutPanelHome.SuspendLayout();
            this.tabPageData.SuspendLayout();
            this.groupBoxDataFile.SuspendLayout();
            this.tabPageFilters.SuspendLayout();
            this.contextMenuStripVarFilter.SuspendLayout();
            this.tabPageEstimationSettings.SuspendLayout();
            this.menuProject.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabcontrolProject
            // 
            this.tabcontrolProject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabcontrolProject.Controls.Add(this.tabPageHome);
            this.tabcontrolProject.Controls.Add(this.tabPageData);
            this.tabcontrolProject.Controls.Add(this.tabPageFilters);
            this.tabcontrolProject.Controls.Add(this.tabPageEstimationSettings);
            this.tabcontrolProject.DisplayStyle = TradeWright.UI.Forms.TabStyle.VisualStudio;
            this.tabcontrolProject.DisplayStyleProvider.BlendStyle = TradeWright.UI.Forms.BlendStyle.Normal;
            this.tabcontrolProject.DisplayStyleProvider.BorderColorDisabled = System.Drawing.SystemColors.ControlLight;
            this.tabcontrolProject.DisplayStyleProvider.BorderColorFocused = System.Drawing.Color.FromArgb(127, 157, 185);
            this.tabcontrolProject.DisplayStyleProvider.BorderColorHighlighted = System.Drawing.SystemColors.ControlDark;
            this.tabcontrolProject.DisplayStyleProvider.BorderColorSelected = System.Drawing.SystemColors.ControlDark;
            this.tabcontrolProject.DisplayStyleProvider.BorderColorUnselected = System.Drawing.SystemColors.ControlDark;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonFillColorFocused = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonFillColorFocusedActive = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonFillColorHighlighted = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonFillColorHighlightedActive = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonFillColorSelected = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonFillColorSelectedActive = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonFillColorUnselected = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonOutlineColorFocused = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonOutlineColorFocusedActive = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonOutlineColorHighlighted = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonOutlineColorHighlightedActive = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonOutlineColorSelected = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonOutlineColorSelectedActive = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserButtonOutlineColorUnselected = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.CloserColorFocused = System.Drawing.SystemColors.ControlDark;
            this.tabcontrolProject.DisplayStyleProvider.CloserColorFocusedActive = System.Drawing.SystemColors.ControlDark;
            this.tabcontrolProject.DisplayStyleProvider.CloserColorHighlighted = System.Drawing.SystemColors.ControlDark;
            this.tabcontrolProject.DisplayStyleProvider.CloserColorHighlightedActive = System.Drawing.SystemColors.ControlDark;
            this.tabcontrolProject.DisplayStyleProvider.CloserColorSelected = System.Drawing.SystemColors.ControlDark;
            this.tabcontrolProject.DisplayStyleProvider.CloserColorSelectedActive = System.Drawing.SystemColors.ControlDark;
            this.tabcontrolProject.DisplayStyleProvider.CloserColorUnselected = System.Drawing.Color.Empty;
            this.tabcontrolProject.DisplayStyleProvider.FocusTrack = false;
            this.tabcontrolProject.DisplayStyleProvider.HotTrack = true;
            this.tabcontrolProject.DisplayStyleProvider.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tabcontrolProject.DisplayStyleProvider.Opacity = 1F;
            this.tabcontrolProject.DisplayStyleProvider.Overlap = 7;
            this.tabcontrolProject.DisplayStyleProvider.Padding = new System.Drawing.Point(16, 1);
            this.tabcontrolProject.DisplayStyleProvider.PageBackgroundColorDisabled = System.Drawing.SystemColors.Control;
            this.tabcontrolProject.DisplayStyleProvider.PageBackgroundColorFocused = System.Drawing.SystemColors.ControlLight;
            this.tabcontrolProject.DisplayStyleProvider.PageBackgroundColorHighlighted = System.Drawing.SystemColors.Control;
            this.tabcontrolProject.DisplayStyleProvider.PageBackgroundColorSelected = System.Drawing.SystemColors.ControlLightLight;
            this.tabcontrolProject.DisplayStyleProvider.PageBackgroundColorUnselected = System.Drawing.SystemColors.Control;
            this.tabcontrolProject.DisplayStyleProvider.SelectedTabIsLarger = false;
            this.tabcontrolProject.DisplayStyleProvider.ShowTabCloser = false;
            this.tabcontrolProject.DisplayStyleProvider.TabColorDisabled1 = System.Drawing.SystemColors.Control;
            this.tabcontrolProject.DisplayStyleProvider.TabColorDisabled2 = System.Drawing.SystemColors.Control;
            this.tabcontrolProject.DisplayStyleProvider.TabColorFocused1 = System.Drawing.SystemColors.ControlLight;
            this.tabcontrolProject.DisplayStyleProvider.TabColorFocused2 = System.Drawing.SystemColors.ControlLight;
            this.tabcontrolProject.DisplayStyleProvider.TabColorHighLighted1 = System.Drawing.SystemColors.Control;
            this.tabcontrolProject.DisplayStyleProvider.TabColorHighLighted2 = System.Drawing.SystemColors.Control;
            this.tabcontrolProject.DisplayStyleProvider.TabColorSelected1 = System.Drawing.SystemColors.ControlLightLight;
            this.tabcontrolProject.DisplayStyleProvider.TabColorSelected2 = System.Drawing.SystemColors.ControlLightLight;
            this.tabcontrolProject.DisplayStyleProvider.TabColorUnSelected1 = System.Drawing.SystemColors.Control;
            this.tabcontrolProject.DisplayStyleProvider.TabColorUnSelected2 = System.Drawing.SystemColors.Control;
            this.tabcontrolProject.DisplayStyleProvider.TabPageMargin = new System.Windows.Forms.Padding(1);
            this.tabcontrolProject.DisplayStyleProvider.TextColorDisabled = System.Drawing.SystemColors.ControlDark;
            this.tabcontrolProject.DisplayStyleProvider.TextColorFocused = System.Drawing.SystemColors.ControlText;
            this.tabcontrolProject.DisplayStyleProvider.TextColorHighlighted = System.Drawing.SystemColors.ControlText;
            this.tabcontrolProject.DisplayStyleProvider.TextColorSelected = System.Drawing.SystemColors.ControlText;
            this.tabcontrolProject.DisplayStyleProvider.TextColorUnselected = System.Drawing.SystemColors.ControlText;
            this.tabcontrolProject.HotTrack = true;
            this.tabcontrolProject.Location = new System.Drawing.Point(0, 0);
            this.tabcontrolProject.Name = "tabcontrolProject";
            this.tabcontrolProject.SelectedIndex = 0;
            this.tabcontrolProject.ShowToolTips = true;
            this.tabcontrolProject.Size = new System.Drawing.Size(748, 492);
            this.tabcontrolProject.TabIndex = 0;
            // 
            // tabPageHome
            // 
            this.tabPageHome.Controls.Add(this.tableLayoutPanelHome);
            this.tabPageHome.Location = new System.Drawing.Point(4, 24);
            this.tabPageHome.Name = "tabPageHome";
            this.tabPageHome.Size = new System.Drawing.Size(740, 464);
            this.tabPageHome.TabIndex = 0;
            this.tabPageHome.Text = "Home";
            this.tabPageHome.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelHome
            // 
            this.tableLayoutPanelHome.ColumnCount = 1;
            this.tableLayoutPanelHome.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHome.Controls.Add(this.projectNotesView, 0, 1);
            this.tableLayoutPanelHome.Controls.Add(this.projectEstimationView, 0, 0);
            this.tableLayoutPanelHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelHome.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelHome.Name = "tableLayoutPanelHome";
            this.tableLayoutPanelHome.RowCount = 2;
            this.tableLayoutPanelHome.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHome.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelHome.Size = new System.Drawing.Size(740, 464);
            this.tableLayoutPanelHome.TabIndex = 8;
            // 
            // projectNotesView
            // 
            this.projectNotesView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projectNotesView.Location = new System.Drawing.Point(3, 166);
            this.projectNotesView.Name = "projectNotesView";
            this.projectNotesView.Size = new System.Drawing.Size(734, 295);
            this.projectNotesView.TabIndex = 7;
            // 
            // projectEstimationView
            // 
            this.projectEstimationView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projectEstimationView.EstimateButtonEnabled = false;
            this.projectEstimationView.EstimateButtonText = "Cluster Now...";
            this.projectEstimationView.EstimationGroupBoxHeaderText = "Clustering";
            this.projectEstimationView.EstimationHelperText = "The project is periodically checked for errors.  Any problems are displayed below.  If no problems are found, you may begin clustering.";
            this.projectEstimationView.Location = new System.Drawing.Point(3, 3);
            this.projectEstimationView.Name = "projectEstimationView";
            this.projectEstimationView.Size = new System.Drawing.Size(734, 157);
            this.projectEstimationView.TabIndex = 8;
            this.projectEstimationView.EstimationButtonClicked += new System.EventHandler(this.btEstimate_Click);
            // 
            // tabPageData
            // 
            this.tabPageData.Controls.Add(this.groupBoxDataFile);
            this.tabPageData.Location = new System.Drawing.Point(4, 24);
            this.tabPageData.Name = "tabPageData";
            this.tabPageData.Size = new System.Drawing.Size(740, 464);
            this.tabPageData.TabIndex = 2;
            this.tabPageData.Text = "Data File";
            this.tabPageData.UseVisualStyleBackColor = true;
            // 
            // groupBoxDataFile
            // 
            this.groupBoxDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDataFile.BackColor = System.Drawing.SystemColors.Window;
            this.groupBoxDataFile.Controls.Add(this.lblRespDataFile);
            this.groupBoxDataFile.Controls.Add(this.btBrowseDataFile);
            this.groupBoxDataFile.Controls.Add(this.textBoxDataFile);
            this.groupBoxDataFile.Controls.Add(this.btViewDataFile);
            this.groupBoxDataFile.Controls.Add(this.btDataStatistics);
            this.groupBoxDataFile.Location = new System.Drawing.Point(4, 0);
            this.groupBoxDataFile.Name = "groupBoxDataFile";
            this.groupBoxDataFile.ShowClose = false;
            this.groupBoxDataFile.Size = new System.Drawing.Size(732, 460);
            this.groupBoxDataFile.TabIndex = 0;
            this.groupBoxDataFile.TabStop = false;
            this.groupBoxDataFile.Text = "Data File (*.csv)";
            // 
            // lblRespDataFile
            // 
            this.lblRespDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRespDataFile.Location = new System.Drawing.Point(3, 20);
            this.lblRespDataFile.Name = "lblRespDataFile";
            this.lblRespDataFile.Size = new System.Drawing.Size(726, 32);
            this.lblRespDataFile.TabIndex = 0;
            this.lblRespDataFile.Text = "The data file must be in the CSV format, with the case number in the first column.  See the documentation for more information about these formats.";
            // 
            // btBrowseDataFile
            // 
            this.btBrowseDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btBrowseDataFile.Location = new System.Drawing.Point(649, 54);
            this.btBrowseDataFile.Name = "btBrowseDataFile";
            this.btBrowseDataFile.Size = new System.Drawing.Size(80, 23);
            this.btBrowseDataFile.TabIndex = 2;
            this.btBrowseDataFile.Text = "Browse...";
            this.btBrowseDataFile.UseVisualStyleBackColor = true;
            this.btBrowseDataFile.Click += new System.EventHandler(this.btBrowseDataFile_Click);
            // 
            // textBoxDataFile
            // 
            this.textBoxDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileNameTextBoxExtender.SetEnabled(this.textBoxDataFile, true);
            this.fileNameTextBoxExtender.SetErrorColor(this.textBoxDataFile, System.Drawing.Color.Red);
            this.fileNameTextBoxExtender.SetExtensions(this.textBoxDataFile, ".csv");
            this.textBoxDataFile.Location = new System.Drawing.Point(3, 56);
            this.textBoxDataFile.Name = "textBoxDataFile";
            this.textBoxDataFile.Size = new System.Drawing.Size(640, 20);
            this.textBoxDataFile.TabIndex = 1;
            this.textBoxDataFile.TextChanged += new System.EventHandler(this.textBoxDataFile_TextChanged);
            // 
            // btViewDataFile
            // 
            this.btViewDataFile.Location = new System.Drawing.Point(7, 84);
            this.btViewDataFile.Name = "btViewDataFile";
            this.btViewDataFile.Size = new System.Drawing.Size(176, 23);
            this.btViewDataFile.TabIndex = 4;
            this.btViewDataFile.Text = "View Data File...";
            this.btViewDataFile.UseVisualStyleBackColor = true;
            this.btViewDataFile.Click += new System.EventHandler(this.btViewDataFile_Click);
            // 
            // btDataStatistics
            // 
            this.btDataStatistics.Location = new System.Drawing.Point(189, 84);
            this.btDataStatistics.Name = "btDataStatistics";
            this.btDataStatistics.Size = new System.Drawing.Size(176, 23);
            this.btDataStatistics.TabIndex = 3;
            this.btDataStatistics.Text = "View Data File Summary...";
            this.btDataStatistics.UseVisualStyleBackColor = true;
            this.btDataStatistics.Click += new System.EventHandler(this.btDataStatistics_Click);
            // 
            // tabPageFilters
            // 
            this.tabPageFilters.Controls.Add(this.doublePaneSelectView);
            this.tabPageFilters.Location = new System.Drawing.Point(4, 24);
            this.tabPageFilters.Name = "tabPageFilters";
            this.tabPageFilters.Size = new System.Drawing.Size(740, 464);
            this.tabPageFilters.TabIndex = 5;
            this.tabPageFilters.Text = "Data Filters";
            this.tabPageFilters.UseVisualStyleBackColor = true;
            // 
            // doublePaneSelectView
            // 
            this.doublePaneSelectView.AvailableListLabel = "Available Variables";
            this.doublePaneSelectView.ContextMenuStrip = this.contextMenuStripVarFilter;
            this.doublePaneSelectView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.doublePaneSelectView.Location = new System.Drawing.Point(0, 0);
            this.doublePaneSelectView.Margin = new System.Windows.Forms.Padding(6);
            this.doublePaneSelectView.MinimumSize = new System.Drawing.Size(100, 100);
            this.doublePaneSelectView.Name = "doublePaneSelectView";
            this.doublePaneSelectView.SelectedListLabel = "Variables to Include";
            this.doublePaneSelectView.Size = new System.Drawing.Size(740, 464);
            this.doublePaneSelectView.TabIndex = 0;
            this.doublePaneSelectView.ItemSelected += new BRASATEC.Desktop.WinForms.Core.DoublePaneSelectView.DoublePaneItemSelected(this.doublePaneSelectView_ItemSelected);
            // 
            // contextMenuStripVarFilter
            // 
            this.contextMenuStripVarFilter.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.contextMenuStripVarFilter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUpdateVars});
            this.contextMenuStripVarFilter.Name = "contextMenuStripVarFilter";
            this.contextMenuStripVarFilter.Size = new System.Drawing.Size(258, 26);
            // 
            // menuUpdateVars
            // 
            this.menuUpdateVars.Name = "menuUpdateVars";
            this.menuUpdateVars.Size = new System.Drawing.Size(257, 22);
            this.menuUpdateVars.Text = "Update variable list from data file...";
            this.menuUpdateVars.Click += new System.EventHandler(this.menuUpdateVars_Click);
            // 
            // tabPageEstimationSettings
            // 
            this.tabPageEstimationSettings.AutoScroll = true;
            this.tabPageEstimationSettings.Controls.Add(this.ctrlEstimationSettings);
            this.tabPageEstimationSettings.Location = new System.Drawing.Point(4, 24);
            this.tabPageEstimationSettings.Name = "tabPageEstimationSettings";
            this.tabPageEstimationSettings.Size = new System.Drawing.Size(740, 464);
            this.tabPageEstimationSettings.TabIndex = 4;
            this.tabPageEstimationSettings.Text = "Settings";
            this.tabPageEstimationSettings.UseVisualStyleBackColor = true;
            // 
            // ctrlEstimationSettings
            // 
            this.ctrlEstimationSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlEstimationSettings.BackColor = System.Drawing.Color.Transparent;
            this.ctrlEstimationSettings.Location = new System.Drawing.Point(4, 0);
            this.ctrlEstimationSettings.Name = "ctrlEstimationSettings";
            this.ctrlEstimationSettings.Size = new System.Drawing.Size(736, 460);
            this.ctrlEstimationSettings.TabIndex = 0;
            // 
            // menuProject
            // 
            this.menuProject.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.menuProject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuItemAnalysis,
            this.menuItemTools});
            this.menuProject.Location = new System.Drawing.Point(0, 0);
            this.menuProject.Name = "menuProject";
            this.menuProject.Size = new System.Drawing.Size(744, 24);
            this.menuProject.TabIndex = 0;
            this.menuProject.Visible = false;
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparatorProject,
            this.menuItemFileSave,
            this.menuItemFileSaveAs,
            this.menuItemFileClose});
            this.menuItemFile.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Size = new System.Drawing.Size(37, 20);
            this.menuItemFile.Text = "&File";
            // 
            // toolStripSeparatorProject
            // 
            this.toolStripSeparatorProject.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripSeparatorProject.MergeIndex = 2;
            this.toolStripSeparatorProject.Name = "toolStripSeparatorProject";
            this.toolStripSeparatorProject.Size = new System.Drawing.Size(120, 6);
            // 
            // menuItemFileSave
            // 
            this.menuItemFileSave.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemFileSave.MergeIndex = 3;
            this.menuItemFileSave.Name = "menuItemFileSave";
            this.menuItemFileSave.Size = new System.Drawing.Size(123, 22);
            this.menuItemFileSave.Text = "&Save";
            this.menuItemFileSave.Click += new System.EventHandler(this.menuItemFileSave_Click);
            // 
            // menuItemFileSaveAs
            // 
            this.menuItemFileSaveAs.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemFileSaveAs.MergeIndex = 4;
            this.menuItemFileSaveAs.Name = "menuItemFileSaveAs";
            this.menuItemFileSaveAs.Size = new System.Drawing.Size(123, 22);
            this.menuItemFileSaveAs.Text = "Save &As...";
            this.menuItemFileSaveAs.Click += new System.EventHandler(this.menuItemFileSaveAs_Click);
            // 
            // menuItemFileClose
            // 
            this.menuItemFileClose.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemFileClose.MergeIndex = 5;
            this.menuItemFileClose.Name = "menuItemFileClose";
            this.menuItemFileClose.Size = new System.Drawing.Size(123, 22);
            this.menuItemFileClose.Text = "&Close";
            this.menuItemFileClose.Click += new System.EventHandler(this.menuItemFileClose_Click);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemViewDataFile});
            this.menuItemEdit.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.menuItemEdit.Name = "menuItemEdit";
            this.menuItemEdit.Size = new System.Drawing.Size(39, 20);
            this.menuItemEdit.Text = "&Edit";
            // 
            // menuItemViewDataFile
            // 
            this.menuItemViewDataFile.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemViewDataFile.MergeIndex = 0;
            this.menuItemViewDataFile.Name = "menuItemViewDataFile";
            this.menuItemViewDataFile.Size = new System.Drawing.Size(156, 22);
            this.menuItemViewDataFile.Text = "&View Data File...";
            this.menuItemViewDataFile.Click += new System.EventHandler(this.menuItemEditViewDataFile_Click);
            // 
            // menuItemAnalysis
            // 
            this.menuItemAnalysis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAnalysisEstimate});
            this.menuItemAnalysis.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.menuItemAnalysis.Name = "menuItemAnalysis";
            this.menuItemAnalysis.Size = new System.Drawing.Size(62, 20);
            this.menuItemAnalysis.Text = "&Analysis";
            // 
            // menuItemAnalysisEstimate
            // 
            this.menuItemAnalysisEstimate.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.menuItemAnalysisEstimate.MergeIndex = 0;
            this.menuItemAnalysisEstimate.Name = "menuItemAnalysisEstimate";
            this.menuItemAnalysisEstimate.Size = new System.Drawing.Size(124, 22);
            this.menuItemAnalysisEstimate.Text = "&Compute";
            this.menuItemAnalysisEstimate.Click += new System.EventHandler(this.menuItemAnalysisEstimate_Click);
            // 
            // menuItemTools
            // 
            this.menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemToolsFixData});
            this.menuItemTools.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.menuItemTools.Name = "menuItemTools";
            this.menuItemTools.Size = new System.Drawing.Size(46, 20);
            this.menuItemTools.Text = "&Tools";
            // 
            // menuItemToolsFixData
            // 
            this.menuItemToolsFixData.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.menuItemToolsFixData.Name = "menuItemToolsFixData";
            this.menuItemToolsFixData.Size = new System.Drawing.Size(217, 22);
            this.menuItemToolsFixData.Text = "Standardize / Center Data...";
            this.menuItemToolsFixData.Click += new System.EventHandler(this.menuItemToolsFixData_Click);
            // 
            // timerUpdate
            // 
            this.timerUpdate.Enabled = true;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // timerQueryError
            // 
            this.timerQueryError.Enabled = true;
            this.timerQueryError.Interval = 2500;
            this.timerQueryError.Tick += new System.EventHandler(this.timerQueryError_Tick);
            // 
            // statusProject
            // 
            this.statusProject.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.statusProject.Location = new System.Drawing.Point(0, 492);
            this.statusProject.Name = "statusProject";
            this.statusProject.Size = new System.Drawing.Size(744, 22);
            this.statusProject.TabIndex = 1;
            // 
            // ProjectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(744, 514);
            this.Controls.Add(this.statusProject);
            this.Controls.Add(this.tabcontrolProject);
            this.Controls.Add(this.menuProject);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuProject;
            this.Name = "ProjectForm";
            this.ShowInTaskbar = false;
            this.Text = "Project.CCEA";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ProjectForm_Closing);
            this.Load += new System.EventHandler(this.ProjectForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormProject_HelpRequested);
            this.tabcontrolProject.ResumeLayout(false);
            this.tabPageHome.ResumeLayout(false);
            this.tableLayoutPanelHome.ResumeLayout(false);
            this.tabPageData.ResumeLayout(false);
            this.groupBoxDataFile.ResumeLayout(false);
            this.groupBoxDataFile.PerformLayout();
            this.tabPageFilters.ResumeLayout(false);
            this.contextMenuStripVarFilter.ResumeLayout(false);
            this.tabPageEstimationSettings.ResumeLayout(false);
            this.menuProject.ResumeLayout(false);
            this.menuProject.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
