namespace BRASATEC.Desktop.WinForms.CbcHb.Project
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class EstimationSettingsView : System.Windows.Forms.UserControl
    {
        #region Constructor

        /// <summary>
        ///   Constructs a new <see cref="EstimationSettingsView"/> that is not associated
        ///   with any project.
        /// </summary>
        public EstimationSettingsView()
        {
            InitializeComponent();
            Desktop.WinForms.Core.ComboBoxHelper<BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions>
                .CreateHelpers(ref cbBestWorst, BRASATEC.Extensions.Core.EnumerationExtensions.GetValues<BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions>());


        }

        #endregion

        #region Settings

        /// <summary>
        ///   Gets or sets a value indicating whether the iteration settings group should 
        ///   be collapsed initially.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool IterationSettingsCollapsed
        {
            get
            {
                return groupIterations.Closed;
            }
            set
            {
                groupIterations.Closed = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the build settings group should 
        ///   be collapsed initially.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool BuildSettingsCollapsed
        {
            get
            {
                return groupData.Closed;
            }
            set
            {
                groupData.Closed = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the respondent filter settings group 
        ///   should be collapsed initially.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool RespondentFiltersCollapsed
        {
            get
            {
                return groupRespFilters.Closed;
            }
            set
            {
                groupRespFilters.Closed = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the constraints settings group should 
        ///   be collapsed initially.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool ConstraintsCollapsed
        {
            get
            {
                return groupConstraints.Closed;
            }
            set
            {
                groupConstraints.Closed = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether the other estimation settings group 
        ///   should be collapsed initially.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool OtherSettingsCollapsed
        {
            get
            {
                return groupOther.Closed;
            }
            set
            {
                groupOther.Closed = value;
            }
        }

        #endregion


        #region Events

        /// <summary>
        ///   Occurs when the HelpRequested event is raised for the Iterations group box.
        /// </summary>
        /// <seealso cref="System.Windows.Forms.Control.HelpRequested"/>
        public event System.Windows.Forms.HelpEventHandler IterationsHelpRequested
        {
            add { groupIterations.HelpRequested += value; }
            remove { groupIterations.HelpRequested -= value; }
        }

        /// <summary>
        ///   Occurs when the HelpRequested event is raised for the Data group box.
        /// </summary>
        /// <seealso cref="System.Windows.Forms.Control.HelpRequested"/>
        public event System.Windows.Forms.HelpEventHandler DataHelpRequested
        {
            add { groupData.HelpRequested += value; }
            remove { groupData.HelpRequested -= value; }
        }

        /// <summary>
        ///   Occurs when the HelpRequested event is raised for the Respondent Filters 
        ///   group box.
        /// </summary>
        /// <seealso cref="System.Windows.Forms.Control.HelpRequested"/>
        public event System.Windows.Forms.HelpEventHandler RespondentFiltersHelpRequested
        {
            add { groupRespFilters.HelpRequested += value; }
            remove { groupRespFilters.HelpRequested -= value; }
        }

        /// <summary>
        ///   Occurs when the HelpRequested event is raised for the Constraints group box.
        /// </summary>
        /// <seealso cref="System.Windows.Forms.Control.HelpRequested"/>
        public event System.Windows.Forms.HelpEventHandler ConstraintsHelpRequested
        {
            add { groupConstraints.HelpRequested += value; }
            remove { groupConstraints.HelpRequested -= value; }
        }

        /// <summary>
        ///   Occurs when the HelpRequested event is raised for the Miscellaneous group box.
        /// </summary>
        /// <seealso cref="System.Windows.Forms.Control.HelpRequested"/>
        public event System.Windows.Forms.HelpEventHandler OtherHelpRequested
        {
            add { groupOther.HelpRequested += value; }
            remove { groupOther.HelpRequested -= value; }
        }

        #endregion

        #region Properties

        /// <summary>
        ///   Gets the size of the vertical scroll bar if it is visible.
        /// </summary>
        private int ScrollBarWidth 
        { 
            get
            {
                if (this.VerticalScroll.Visible)
                    return System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
                else
                    return 0;
            }
        }

        #endregion

        #region Initialize

        private BRASATEC.Desktop.Data.Cbc.Hb.Project.ICBCHBProject Project;
        private bool bSaveDrawsDefault;
        private BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions enumBWTypeDefault;
        private bool bUseRespFilterDefault;
        private bool bUseConstraintsDefault;
        private bool bEstimateNoneDefault = true;
        private BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod enumVariableCodingDefault = BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod.Effects;

        /// <summary>
        ///   Initializes the settings view for the specified project.
        /// </summary>
        /// <param name="project">
        ///   The project for which settings should be edited.
        /// </param>
        public void Initialize(BRASATEC.Desktop.Data.Cbc.Hb.Project.ICBCHBProject project)
        {
            this.Project = project;

            // Respondent Filters
            this.Project.DemographicData.DemographicFileChanged +=new System.EventHandler(
                delegate(object sender, System.EventArgs e)
                {
                    // reset respondent filters
                    this.viewRespondentFilters.RefreshFilters();
                });

            // Iterations
            int num = 0, numMin = 0, numMax = 0;
            double db = 0d, dbMin = 0d, dbMax = 0d;

            this.Project.GetBurnInIterationsDefault(ref num, ref numMin, ref numMax);
            this.numBurnInIterations.Value = this.Project.BurnInIterations;
            this.numBurnInIterations.Default = num;
            this.numBurnInIterations.Min = numMin;
            this.numBurnInIterations.Max = numMax;
            this.numBurnInIterations.ValueChanged += new System.EventHandler(this.BurnInIterations_ValueChanged);
            this.numBurnInIterations.ValueChanged += UpdateIterationSummary;

            this.Project.GetSavedDrawsDefault(ref num, ref numMin, ref numMax);
            this.numSavedDraws.Value = this.Project.SavedDraws;
            this.numSavedDraws.Default = num;
            this.numSavedDraws.Min = numMin;
            this.numSavedDraws.Max = numMax;
            this.numSavedDraws.ValueChanged += new System.EventHandler(this.SavedDraws_ValueChanged);
            this.numSavedDraws.ValueChanged += UpdateIterationSummary;

            this.bSaveDrawsDefault = this.Project.GetSaveRandomDrawsDefault();
            this.ckSaveRandomDraws.Checked = this.Project.SaveRandomDraws;
            this.ckSaveRandomDraws.CheckedChanged += this.UpdateIterationSummary;
            this.numSkipDraws.Enabled = this.Project.SaveRandomDraws;

            this.Project.GetSkipDrawsDefault(ref num, ref numMin, ref numMax);
            this.numSkipDraws.Value = this.Project.SkipDraws;
            this.numSkipDraws.Default = num;
            this.numSkipDraws.Min = numMin;
            this.numSkipDraws.Max = numMax;
            this.numSkipDraws.ValueChanged += new System.EventHandler(this.SkipDraws_ValueChanged);
            this.numSkipDraws.ValueChanged += UpdateIterationSummary;

            this.Project.GetSkipGraphDefault(ref num, ref numMin, ref numMax);
            this.numSkipGraph.Value = this.Project.SkipGraph;
            this.numSkipGraph.Default = num;
            this.numSkipGraph.Min = numMin;
            this.numSkipGraph.Max = numMax;
            this.numSkipGraph.ValueChanged += new System.EventHandler(this.SkipGraph_ValueChanged);

            this.Project.GetSkipLogDefault(ref num, ref numMin, ref numMax);
            this.numSkipLog.Value = this.Project.SkipLog;
            this.numSkipLog.Default = num;
            this.numSkipLog.Min = numMin;
            this.numSkipLog.Max = numMax;
            this.numSkipLog.ValueChanged += new System.EventHandler(this.SkipLog_ValueChanged);

            this.UpdateIterationSummary(this, System.EventArgs.Empty);

            // Data Coding Settings
            this.Project.GetTaskWeightDefault(ref db, ref dbMin, ref dbMax);
            this.numTaskWeight.Value = Project.TaskWeight;
            this.numTaskWeight.Default = db;
            this.numTaskWeight.Min = dbMin;
            this.numTaskWeight.Max = dbMax;
            this.numTaskWeight.ValueChanged += new System.EventHandler(this.TaskWeight_ValueChanged);

            this.bEstimateNoneDefault = this.Project.GetEstimateNoneDefault();
            this.ckEstimateNone.Checked = this.Project.EstimateNone;

            this.enumBWTypeDefault = this.Project.GetBestWorstTaskTypeDefault();
            this.cbBestWorst.SelectedValue = Project.BestWorstTaskType;

            this.enumVariableCodingDefault = this.Project.GetVariableCodingDefault();
            if (this.Project.VariableCoding == BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod.Effects)
            {
                this.rdEffectsCoding.Checked = true;
            }
            else
            {
                this.rdDummyCoding.Checked = true;
            }

            // Respondent Filters
            this.bUseRespFilterDefault = this.Project.GetUseRespondentFilterDefault();
            this.ckpRespFilters.Checked = this.Project.UseRespondentFilter;
            this.viewRespondentFilters.Enabled = this.Project.UseRespondentFilter;

            this.viewRespondentFilters.Initialize(
                new BRASATEC.Desktop.Legacy.Demographics.DemographicVariableInfoAdapter(this.Project.DemographicData),
                this.Project.RespondentFilterInfo);

            // Constraints
            this.bUseConstraintsDefault = this.Project.GetUseConstraintsDefault();
            this.ckpUseConstraints.Checked = this.Project.UseConstraints;
            this.viewConstraints.Enabled = this.Project.UseConstraints;
            this.viewConstraints.Initialize(Project.AttributeModel, Project.ConstraintInfo, null);

            // Other Estimation Settings
            this.Project.GetTargetAcceptanceDefault(ref db, ref dbMin, ref dbMax);
            this.numTargetAcceptance.Value = this.Project.TargetAcceptance;
            this.numTargetAcceptance.Default = db;
            this.numTargetAcceptance.Min = dbMin;
            this.numTargetAcceptance.Max = dbMax;
            this.numTargetAcceptance.ValueChanged += new System.EventHandler(this.TargetAcceptance_ValueChanged);

            this.Project.GetRandomSeedDefault(ref num, ref numMin, ref numMax);
            this.numRandomSeed.Value = this.Project.RandomSeed;
            this.numRandomSeed.Default = num;
            this.numRandomSeed.Min = numMin;
            this.numRandomSeed.Max = numMax;
            this.numRandomSeed.ValueChanged += new System.EventHandler(this.RandomSeed_ValueChanged);
        }

        #endregion    

        #region RestoreDefaultSettings

        /// <summary>
        ///   Sets the settings in the view to the default values. The view must be 
        ///   initialized before this will work.
        /// </summary>
        /// <param name="bWarn">
        ///   <see langword="true"/> if a warning should be shown; otherwise, 
        ///   <see langword="false"/>.
        /// </param>
        /// <remarks>
        ///   This method should only be used by the EstimateSettingsManager and debugging 
        ///   only and should not be part of the public interface for this interface.
        /// </remarks>
        public void RestoreDefaultSettings(bool bWarn)
        {
            if (bWarn)
            {
                System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show(
                    "This will restore the default estimation settings.  Do you want to continue?",
                    "Restore Defaults",
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Question);

                if (res == System.Windows.Forms.DialogResult.No)
                    return;
            }

            this.numBurnInIterations.Value = this.numBurnInIterations.Default;
            this.numSavedDraws.Value = this.numSavedDraws.Default;
            this.numSkipDraws.Value = this.numSkipDraws.Default;
            this.numSkipGraph.Value = this.numSkipGraph.Default;
            this.numSkipLog.Value = this.numSkipLog.Default;

            this.ckSaveRandomDraws.Checked = this.bSaveDrawsDefault;
            this.numTaskWeight.Value = this.numTaskWeight.Default;
            this.ckEstimateNone.Checked = this.bEstimateNoneDefault;

            if (this.enumVariableCodingDefault == BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod.Effects)
            {
                this.rdEffectsCoding.Checked = true;
            }
            else
            {
                this.rdDummyCoding.Checked = true;
            }

            this.cbBestWorst.SelectedValue = this.enumBWTypeDefault;

            this.ckpRespFilters.Checked = this.bUseRespFilterDefault;

            this.ckpUseConstraints.Checked = this.bUseConstraintsDefault;

            this.numTargetAcceptance.Value = this.numTargetAcceptance.Default;
            this.numRandomSeed.Value = this.numRandomSeed.Default;
        }

        #endregion

        #region IterationSettings

        private void Iterations_SizeChanged(object sender, System.EventArgs e)
        {
            this.panelIterations.Left = System.Math.Max(
                (this.groupIterations.Width - this.panelIterations.Width + ScrollBarWidth) / 2,
                0);

            this.groupData.Top = this.groupIterations.Bottom + 5;
            this.groupRespFilters.Top = this.groupData.Bottom + 5;
            this.groupConstraints.Top = this.groupRespFilters.Bottom + 5;
            this.groupOther.Top = this.groupConstraints.Bottom + 5;
        }

        #endregion

        #region Iterations - Burn-in

        private void BurnInIterations_ValueChanged(object sender, System.EventArgs e)
        {
            // We don't need to check if the value is valid before calling the setter
            // since it doesn't handle errors
            this.Project.BurnInIterations = System.Convert.ToInt32(this.numBurnInIterations.Value);
        }

        #endregion

        #region Iterations - NumSaved

        private void SavedDraws_ValueChanged(object sender, System.EventArgs e)
        {
            // We don't need to check if the value is valid before calling the setter
            // since it doesn't handle errors
            this.Project.SavedDraws = System.Convert.ToInt32(this.numSavedDraws.Value);
        }

        #endregion

        #region Iterations - SaveRandomDraws

        private void SaveRandomDraws_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Project.SaveRandomDraws = this.ckSaveRandomDraws.Checked;
            this.numSkipDraws.Enabled = this.ckSaveRandomDraws.Checked;
        }
        
        #endregion

        #region Iterations - SkipDraws

        private void SkipDraws_ValueChanged(object sender, System.EventArgs e)
        {
            // We don't need to check if the value is valid before calling the setter
            // since it doesn't handle errors
            this.Project.SkipDraws = System.Convert.ToInt32(this.numSkipDraws.Value);
        }

        #endregion

        #region Iterations - SkipGraph

        private void SkipGraph_ValueChanged(object sender, System.EventArgs e)
        {
            // We don't need to check if the value is valid before calling the setter
            // since it doesn't handle errors
            this.Project.SkipGraph = System.Convert.ToInt32(this.numSkipGraph.Value);
        }

        #endregion

        #region Iterations - SkipLog

        private void SkipLog_ValueChanged(object sender, System.EventArgs e)
        {
            // We don't need to check if the value is valid before calling the setter
            // since it doesn't handle errors
            this.Project.SkipLog = System.Convert.ToInt32(this.numSkipLog.Value);
        }

        #endregion

        #region DataCoding

        private void Data_SizeChanged(object sender, System.EventArgs e)
        {
            this.panelBuild.Left = System.Math.Max(
                (this.groupData.Width - this.panelBuild.Width + ScrollBarWidth) / 2,
                0);

            this.groupRespFilters.Top = this.groupData.Bottom + 5;
            this.groupConstraints.Top = this.groupRespFilters.Bottom + 5;
            this.groupOther.Top = this.groupConstraints.Bottom + 5;
        }

        #endregion

        #region DataCoding - TaskWeight

        private void TaskWeight_ValueChanged(object sender, System.EventArgs e)
        {
            // We don't need to check if the value is valid before calling the setter
            // since it doesn't handle errors
            this.Project.TaskWeight = this.numTaskWeight.Value;
        }

        #endregion

        #region DataCoding - EstimateNone

        private void EstimateNone_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Project.EstimateNone = this.ckEstimateNone.Checked;
        }
        
        #endregion

        #region DataCoding - BestWorst

        private void BestWorst_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.Project != null)
            {
                this.Project.BestWorstTaskType = (BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions)(this.cbBestWorst.SelectedValue);
            }
        }

        #endregion

        #region DataCoding - VariableCoding

        private void EffectsCoding_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Project.VariableCoding = BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod.Effects;
        }

        private void DummyCoding_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Project.VariableCoding = BRASATEC.Data.VariableCoding.Abstractions.VariableCodingMethod.Dummy;
        }

        #endregion

        #region RespondentFilters

        private void RespFilters_SizeChanged(object sender, System.EventArgs e)
        {
            this.ckpRespFilters.Left = System.Math.Max(
                (this.groupRespFilters.Width - this.ckpRespFilters.Width + ScrollBarWidth) / 2,
                0);

            this.groupConstraints.Top = this.groupRespFilters.Bottom + 5;
            this.groupOther.Top = this.groupConstraints.Bottom + 5;
        }

        private void UseRespondentFilters_CheckedChanged(object sender, System.EventArgs e)
        {
            this.viewRespondentFilters.Enabled = this.ckpRespFilters.Checked;
            this.Project.UseRespondentFilter = this.ckpRespFilters.Checked;
        }

        #endregion

        #region Constraints

        private void Constraints_SizeChanged(object sender, System.EventArgs e)
        {
            this.groupOther.Top = this.groupConstraints.Bottom + 5;
        }

        private void UseConstraints_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Project.UseConstraints = this.ckpUseConstraints.Checked;
            this.viewConstraints.Enabled = this.ckpUseConstraints.Checked;
        }

        #endregion

        #region Other

        /// <summary>
        ///   Raised when the value of the Size property changes.
        /// </summary>
        private void Other_SizeChanged(object sender, System.EventArgs e)
        {
            this.panelOther.Left = System.Math.Max(
                (this.groupOther.Width - this.panelOther.Width + ScrollBarWidth) / 2,
                0);
        }


        private void TargetAcceptance_ValueChanged(object sender, System.EventArgs e)
        {
            // We don't need to check if the value is valid before calling the setter
            // since it doesn't handle errors
            this.Project.TargetAcceptance = this.numTargetAcceptance.Value;
        }
        
        #endregion

        #region RandomSeed

        private void RandomSeed_ValueChanged(object sender, System.EventArgs e)
        {
            // We don't need to check if the value is valid before calling the setter
            // since it doesn't handle errors
            this.Project.RandomSeed = System.Convert.ToInt32(this.numRandomSeed.Value);
        }

        #endregion

        #region IterationSummary

        private const string strIterationSummary = "Estimation will run {0} iterations before assuming convergence, and then {1} iterations for a total of {2} iterations.";

        private const string strSaveDrawsIterationSummary = "Estimation will run {0} iterations before assuming convergence, and then {1} iterations while saving each {2} iteration(s), for a total of {3} iterations.";

        private const string strSummaryError = "The summary cannot be shown while some " +
                "settings are invalid.";

        private void UpdateIterationSummary(object sender, System.EventArgs e)
        {
            //Don't update unless values are valid
            if (!(numBurnInIterations.IsValid() && numSavedDraws.IsValid() && numSkipDraws.IsValid()))
            {
                //Update the summary to show an error
                lblIterSummary.Text = strSummaryError;
            }
            //Values are valid, so do update
            else
            {
                //Get the appropriate string based on whether the saving draws is enabled
                if (!ckSaveRandomDraws.Checked)
                {
                    //Get the values
                    int iBurnIn = System.Convert.ToInt32(this.numBurnInIterations.Value);
                    int iSavedDraws = System.Convert.ToInt32(this.numSavedDraws.Value);

                    //Update the summary text
                    lblIterSummary.Text = string.Format(strIterationSummary, iBurnIn, iSavedDraws, (iSavedDraws + iBurnIn));
                }
                else
                {
                    //Get the values
                    int iBurnIn = System.Convert.ToInt32(numBurnInIterations.Value);
                    int iSavedDraws = System.Convert.ToInt32(numSavedDraws.Value);
                    int iSkipDraws = System.Convert.ToInt32(numSkipDraws.Value);

                    //Update the summary text
                    lblIterSummary.Text = string.Format(strSaveDrawsIterationSummary, iBurnIn, iSavedDraws * iSkipDraws, iSkipDraws, iSavedDraws * iSkipDraws + iBurnIn);
                }
            }
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.numRandomSeed = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.numTaskWeight = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.rdDummyCoding = new System.Windows.Forms.RadioButton();
            this.rdEffectsCoding = new System.Windows.Forms.RadioButton();
            this.ckEstimateNone = new System.Windows.Forms.CheckBox();
            this.numSkipLog = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.numSkipDraws = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.numSavedDraws = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.numBurnInIterations = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.lblIterSummary = new System.Windows.Forms.Label();
            this.ckSaveRandomDraws = new System.Windows.Forms.CheckBox();
            this.groupIterations = new Desktop.WinForms.Core.GroupPanel();
            this.panelIterations = new System.Windows.Forms.Panel();
            this.numSkipGraph = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.groupData = new Desktop.WinForms.Core.GroupPanel();
            this.panelBuild = new System.Windows.Forms.Panel();
            this.lblBestWorst = new System.Windows.Forms.Label();
            this.cbBestWorst = new System.Windows.Forms.ComboBox();
            this.groupRespFilters = new Desktop.WinForms.Core.GroupPanel();
            this.ckpRespFilters = new Desktop.WinForms.Core.CheckBoxPanel();
            this.viewRespondentFilters = new BRASATEC.Desktop.WinForms.Data.Core.RespondentFilterView();
            this.groupConstraints = new Desktop.WinForms.Core.GroupPanel();
            this.ckpUseConstraints = new Desktop.WinForms.Core.CheckBoxPanel();
            this.viewConstraints = new Desktop.WinForms.Data.Cbc.ConstraintView();
            this.groupOther = new Desktop.WinForms.Core.GroupPanel();
            this.panelOther = new System.Windows.Forms.Panel();
            this.numTargetAcceptance = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.groupIterations.SuspendLayout();
            this.panelIterations.SuspendLayout();
            this.groupData.SuspendLayout();
            this.panelBuild.SuspendLayout();
            this.groupRespFilters.SuspendLayout();
            this.ckpRespFilters.SuspendLayout();
            this.groupConstraints.SuspendLayout();
            this.ckpUseConstraints.SuspendLayout();
            this.groupOther.SuspendLayout();
            this.panelOther.SuspendLayout();
            this.SuspendLayout();
            // 
            // numRandomSeed
            // 
            this.numRandomSeed.AllowDecimal = false;
            this.numRandomSeed.AllowNegative = false;
            this.numRandomSeed.Default = 0D;
            this.numRandomSeed.ErrorColor = System.Drawing.Color.Red;
            this.numRandomSeed.Location = new System.Drawing.Point(6, 34);
            this.numRandomSeed.Max = 0D;
            this.numRandomSeed.Min = 0D;
            this.numRandomSeed.Name = "numRandomSeed";
            this.numRandomSeed.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.numRandomSeed.NumberFieldWidth = 75;
            this.numRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numRandomSeed.Size = new System.Drawing.Size(453, 20);
            this.numRandomSeed.TabIndex = 1;
            this.numRandomSeed.Text = "Starting seed (0 = use random)";
            this.numRandomSeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numRandomSeed.TextColor = System.Drawing.SystemColors.ControlText;
            this.numRandomSeed.Value = 0D;
            // 
            // numTaskWeight
            // 
            this.numTaskWeight.AllowDecimal = true;
            this.numTaskWeight.AllowNegative = false;
            this.numTaskWeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numTaskWeight.Default = 0D;
            this.numTaskWeight.ErrorColor = System.Drawing.Color.Red;
            this.numTaskWeight.Location = new System.Drawing.Point(6, 6);
            this.numTaskWeight.Max = 0D;
            this.numTaskWeight.Min = 0D;
            this.numTaskWeight.Name = "numTaskWeight";
            this.numTaskWeight.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.numTaskWeight.NumberFieldWidth = 75;
            this.numTaskWeight.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numTaskWeight.Size = new System.Drawing.Size(453, 20);
            this.numTaskWeight.TabIndex = 0;
            this.numTaskWeight.Text = "Total task weight for constant sum data";
            this.numTaskWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numTaskWeight.TextColor = System.Drawing.SystemColors.ControlText;
            this.numTaskWeight.Value = 0D;
            // 
            // rdDummyCoding
            // 
            this.rdDummyCoding.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rdDummyCoding.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rdDummyCoding.Location = new System.Drawing.Point(72, 111);
            this.rdDummyCoding.Name = "rdDummyCoding";
            this.rdDummyCoding.Size = new System.Drawing.Size(326, 20);
            this.rdDummyCoding.TabIndex = 5;
            this.rdDummyCoding.Text = "Code variables using dummy coding";
            this.rdDummyCoding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rdDummyCoding.CheckedChanged += new System.EventHandler(this.DummyCoding_CheckedChanged);
            // 
            // rdEffectsCoding
            // 
            this.rdEffectsCoding.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rdEffectsCoding.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rdEffectsCoding.Location = new System.Drawing.Point(72, 94);
            this.rdEffectsCoding.Name = "rdEffectsCoding";
            this.rdEffectsCoding.Size = new System.Drawing.Size(326, 20);
            this.rdEffectsCoding.TabIndex = 4;
            this.rdEffectsCoding.Text = "Code variables using effects coding (recommended)";
            this.rdEffectsCoding.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rdEffectsCoding.CheckedChanged += new System.EventHandler(this.EffectsCoding_CheckedChanged);
            // 
            // ckEstimateNone
            // 
            this.ckEstimateNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckEstimateNone.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckEstimateNone.Location = new System.Drawing.Point(71, 35);
            this.ckEstimateNone.Name = "ckEstimateNone";
            this.ckEstimateNone.Size = new System.Drawing.Size(327, 20);
            this.ckEstimateNone.TabIndex = 1;
            this.ckEstimateNone.Text = "Include \'none\' parameter if available";
            this.ckEstimateNone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckEstimateNone.CheckedChanged += new System.EventHandler(this.EstimateNone_CheckedChanged);
            // 
            // numSkipLog
            // 
            this.numSkipLog.AllowDecimal = false;
            this.numSkipLog.AllowNegative = false;
            this.numSkipLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numSkipLog.Default = 0D;
            this.numSkipLog.ErrorColor = System.Drawing.Color.Red;
            this.numSkipLog.Location = new System.Drawing.Point(6, 136);
            this.numSkipLog.Max = 0D;
            this.numSkipLog.Min = 0D;
            this.numSkipLog.Name = "numSkipLog";
            this.numSkipLog.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.numSkipLog.NumberFieldWidth = 75;
            this.numSkipLog.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numSkipLog.Size = new System.Drawing.Size(453, 20);
            this.numSkipLog.TabIndex = 5;
            this.numSkipLog.Text = "Skip factor for printing in log file";
            this.numSkipLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numSkipLog.TextColor = System.Drawing.SystemColors.ControlText;
            this.numSkipLog.Value = 0D;
            // 
            // numSkipDraws
            // 
            this.numSkipDraws.AllowDecimal = false;
            this.numSkipDraws.AllowNegative = false;
            this.numSkipDraws.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numSkipDraws.Default = 0D;
            this.numSkipDraws.ErrorColor = System.Drawing.Color.Red;
            this.numSkipDraws.Location = new System.Drawing.Point(6, 84);
            this.numSkipDraws.Max = 0D;
            this.numSkipDraws.Min = 0D;
            this.numSkipDraws.Name = "numSkipDraws";
            this.numSkipDraws.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.numSkipDraws.NumberFieldWidth = 75;
            this.numSkipDraws.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numSkipDraws.Size = new System.Drawing.Size(453, 20);
            this.numSkipDraws.TabIndex = 3;
            this.numSkipDraws.Text = "Skip factor for saving random draws";
            this.numSkipDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numSkipDraws.TextColor = System.Drawing.SystemColors.ControlText;
            this.numSkipDraws.Value = 0D;
            // 
            // numSavedDraws
            // 
            this.numSavedDraws.AllowDecimal = false;
            this.numSavedDraws.AllowNegative = false;
            this.numSavedDraws.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numSavedDraws.Default = 0D;
            this.numSavedDraws.ErrorColor = System.Drawing.Color.Red;
            this.numSavedDraws.Location = new System.Drawing.Point(6, 32);
            this.numSavedDraws.Max = 0D;
            this.numSavedDraws.Min = 0D;
            this.numSavedDraws.Name = "numSavedDraws";
            this.numSavedDraws.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.numSavedDraws.NumberFieldWidth = 75;
            this.numSavedDraws.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numSavedDraws.Size = new System.Drawing.Size(453, 20);
            this.numSavedDraws.TabIndex = 1;
            this.numSavedDraws.Text = "Number of draws to be used for each respondent";
            this.numSavedDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numSavedDraws.TextColor = System.Drawing.SystemColors.ControlText;
            this.numSavedDraws.Value = 0D;
            // 
            // numBurnInIterations
            // 
            this.numBurnInIterations.AllowDecimal = false;
            this.numBurnInIterations.AllowNegative = false;
            this.numBurnInIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numBurnInIterations.Default = 0D;
            this.numBurnInIterations.ErrorColor = System.Drawing.Color.Red;
            this.numBurnInIterations.Location = new System.Drawing.Point(6, 6);
            this.numBurnInIterations.Max = 0D;
            this.numBurnInIterations.Min = 0D;
            this.numBurnInIterations.Name = "numBurnInIterations";
            this.numBurnInIterations.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.numBurnInIterations.NumberFieldWidth = 75;
            this.numBurnInIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numBurnInIterations.Size = new System.Drawing.Size(453, 20);
            this.numBurnInIterations.TabIndex = 0;
            this.numBurnInIterations.Text = "Number of iterations before using results";
            this.numBurnInIterations.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numBurnInIterations.TextColor = System.Drawing.SystemColors.ControlText;
            this.numBurnInIterations.Value = 0D;
            // 
            // lblIterSummary
            // 
            this.lblIterSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIterSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIterSummary.ForeColor = System.Drawing.Color.Blue;
            this.lblIterSummary.Location = new System.Drawing.Point(6, 159);
            this.lblIterSummary.Name = "lblIterSummary";
            this.lblIterSummary.Size = new System.Drawing.Size(488, 48);
            this.lblIterSummary.TabIndex = 6;
            this.lblIterSummary.Text = "Estimation will run xxxxxxx iterations before assuming convergence, and then xxxxx" +
    "xx iterations while saving each xth iteration, for a total of xxxxxx iterations." +
    "";
            // 
            // ckSaveRandomDraws
            // 
            this.ckSaveRandomDraws.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ckSaveRandomDraws.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckSaveRandomDraws.Location = new System.Drawing.Point(71, 58);
            this.ckSaveRandomDraws.Name = "ckSaveRandomDraws";
            this.ckSaveRandomDraws.Size = new System.Drawing.Size(327, 20);
            this.ckSaveRandomDraws.TabIndex = 2;
            this.ckSaveRandomDraws.Text = "Save random draws";
            this.ckSaveRandomDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckSaveRandomDraws.CheckedChanged += new System.EventHandler(this.SaveRandomDraws_CheckedChanged);
            // 
            // groupIterations
            // 
            this.groupIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupIterations.BackColor = System.Drawing.SystemColors.Window;
            this.groupIterations.Controls.Add(this.panelIterations);
            this.groupIterations.Location = new System.Drawing.Point(0, 0);
            this.groupIterations.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupIterations.Name = "groupIterations";
            this.groupIterations.Size = new System.Drawing.Size(500, 230);
            this.groupIterations.TabIndex = 0;
            this.groupIterations.TabStop = false;
            this.groupIterations.Text = "Iterations";
            this.groupIterations.SizeChanged += new System.EventHandler(this.Iterations_SizeChanged);
            // 
            // panelIterations
            // 
            this.panelIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelIterations.Controls.Add(this.numSkipGraph);
            this.panelIterations.Controls.Add(this.numSkipLog);
            this.panelIterations.Controls.Add(this.numBurnInIterations);
            this.panelIterations.Controls.Add(this.numSkipDraws);
            this.panelIterations.Controls.Add(this.ckSaveRandomDraws);
            this.panelIterations.Controls.Add(this.numSavedDraws);
            this.panelIterations.Controls.Add(this.lblIterSummary);
            this.panelIterations.Location = new System.Drawing.Point(0, 20);
            this.panelIterations.Margin = new System.Windows.Forms.Padding(0);
            this.panelIterations.Name = "panelIterations";
            this.panelIterations.Padding = new System.Windows.Forms.Padding(3);
            this.panelIterations.Size = new System.Drawing.Size(500, 210);
            this.panelIterations.TabIndex = 0;
            // 
            // numSkipGraph
            // 
            this.numSkipGraph.AllowDecimal = false;
            this.numSkipGraph.AllowNegative = false;
            this.numSkipGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numSkipGraph.Default = 0D;
            this.numSkipGraph.ErrorColor = System.Drawing.Color.Red;
            this.numSkipGraph.Location = new System.Drawing.Point(6, 110);
            this.numSkipGraph.Max = 0D;
            this.numSkipGraph.Min = 0D;
            this.numSkipGraph.Name = "numSkipGraph";
            this.numSkipGraph.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.numSkipGraph.NumberFieldWidth = 75;
            this.numSkipGraph.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numSkipGraph.Size = new System.Drawing.Size(453, 20);
            this.numSkipGraph.TabIndex = 4;
            this.numSkipGraph.Text = "Skip factor for displaying in graph";
            this.numSkipGraph.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numSkipGraph.TextColor = System.Drawing.SystemColors.ControlText;
            this.numSkipGraph.Value = 0D;
            // 
            // groupData
            // 
            this.groupData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupData.BackColor = System.Drawing.SystemColors.Window;
            this.groupData.Controls.Add(this.panelBuild);
            this.groupData.Location = new System.Drawing.Point(0, 235);
            this.groupData.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupData.Name = "groupData";
            this.groupData.Size = new System.Drawing.Size(500, 165);
            this.groupData.TabIndex = 1;
            this.groupData.TabStop = false;
            this.groupData.Text = "Data Coding";
            this.groupData.SizeChanged += new System.EventHandler(this.Data_SizeChanged);
            // 
            // panelBuild
            // 
            this.panelBuild.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelBuild.Controls.Add(this.lblBestWorst);
            this.panelBuild.Controls.Add(this.cbBestWorst);
            this.panelBuild.Controls.Add(this.numTaskWeight);
            this.panelBuild.Controls.Add(this.ckEstimateNone);
            this.panelBuild.Controls.Add(this.rdDummyCoding);
            this.panelBuild.Controls.Add(this.rdEffectsCoding);
            this.panelBuild.Location = new System.Drawing.Point(0, 20);
            this.panelBuild.Margin = new System.Windows.Forms.Padding(0);
            this.panelBuild.Name = "panelBuild";
            this.panelBuild.Padding = new System.Windows.Forms.Padding(3);
            this.panelBuild.Size = new System.Drawing.Size(500, 145);
            this.panelBuild.TabIndex = 0;
            // 
            // lblBestWorst
            // 
            this.lblBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBestWorst.Location = new System.Drawing.Point(6, 59);
            this.lblBestWorst.Name = "lblBestWorst";
            this.lblBestWorst.Size = new System.Drawing.Size(372, 23);
            this.lblBestWorst.TabIndex = 2;
            this.lblBestWorst.Text = "Tasks to include for best/worst data";
            this.lblBestWorst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbBestWorst
            // 
            this.cbBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBestWorst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBestWorst.FormattingEnabled = true;
            this.cbBestWorst.Items.AddRange(new object[] {
            "Best & worst tasks",
            "Best tasks only",
            "Worst tasks only"});
            this.cbBestWorst.Location = new System.Drawing.Point(384, 61);
            this.cbBestWorst.Name = "cbBestWorst";
            this.cbBestWorst.Size = new System.Drawing.Size(110, 21);
            this.cbBestWorst.TabIndex = 3;
            this.cbBestWorst.SelectedIndexChanged += new System.EventHandler(this.BestWorst_SelectedIndexChanged);
            // 
            // groupRespFilters
            // 
            this.groupRespFilters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupRespFilters.BackColor = System.Drawing.SystemColors.Window;
            this.groupRespFilters.Closed = true;
            this.groupRespFilters.Controls.Add(this.ckpRespFilters);
            this.groupRespFilters.Location = new System.Drawing.Point(0, 405);
            this.groupRespFilters.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupRespFilters.Name = "groupRespFilters";
            this.groupRespFilters.Size = new System.Drawing.Size(500, 20);
            this.groupRespFilters.TabIndex = 2;
            this.groupRespFilters.TabStop = false;
            this.groupRespFilters.Text = "Respondent Filters";
            this.groupRespFilters.SizeChanged += new System.EventHandler(this.RespFilters_SizeChanged);
            // 
            // ckpRespFilters
            // 
            this.ckpRespFilters.BackColor = System.Drawing.SystemColors.Window;
            this.ckpRespFilters.Controls.Add(this.viewRespondentFilters);
            this.ckpRespFilters.IndentedHeader = true;
            this.ckpRespFilters.IndentedHeaderOffset = 135;
            this.ckpRespFilters.Location = new System.Drawing.Point(0, 20);
            this.ckpRespFilters.Name = "ckpRespFilters";
            this.ckpRespFilters.ShowClose = false;
            this.ckpRespFilters.Size = new System.Drawing.Size(500, 180);
            this.ckpRespFilters.TabIndex = 0;
            this.ckpRespFilters.TabStop = false;
            this.ckpRespFilters.Text = "Use respondent filters";
            this.ckpRespFilters.CheckedChanged += new System.EventHandler(this.UseRespondentFilters_CheckedChanged);
            // 
            // viewRespondentFilters
            // 
            this.viewRespondentFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewRespondentFilters.Location = new System.Drawing.Point(0, 20);
            this.viewRespondentFilters.Name = "viewRespondentFilters";
            this.viewRespondentFilters.ReadOnly = false;
            this.viewRespondentFilters.Size = new System.Drawing.Size(500, 160);
            this.viewRespondentFilters.TabIndex = 0;
            // 
            // groupConstraints
            // 
            this.groupConstraints.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupConstraints.BackColor = System.Drawing.SystemColors.Window;
            this.groupConstraints.Closed = true;
            this.groupConstraints.Controls.Add(this.ckpUseConstraints);
            this.groupConstraints.Location = new System.Drawing.Point(0, 430);
            this.groupConstraints.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupConstraints.Name = "groupConstraints";
            this.groupConstraints.Size = new System.Drawing.Size(500, 20);
            this.groupConstraints.TabIndex = 3;
            this.groupConstraints.TabStop = false;
            this.groupConstraints.Text = "Constraints";
            this.groupConstraints.SizeChanged += new System.EventHandler(this.Constraints_SizeChanged);
            // 
            // ckpUseConstraints
            // 
            this.ckpUseConstraints.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckpUseConstraints.BackColor = System.Drawing.SystemColors.Window;
            this.ckpUseConstraints.Controls.Add(this.viewConstraints);
            this.ckpUseConstraints.IndentedHeader = true;
            this.ckpUseConstraints.IndentedHeaderOffset = 135;
            this.ckpUseConstraints.Location = new System.Drawing.Point(0, 20);
            this.ckpUseConstraints.Margin = new System.Windows.Forms.Padding(0);
            this.ckpUseConstraints.Name = "ckpUseConstraints";
            this.ckpUseConstraints.ShowClose = false;
            this.ckpUseConstraints.Size = new System.Drawing.Size(500, 230);
            this.ckpUseConstraints.TabIndex = 0;
            this.ckpUseConstraints.TabStop = false;
            this.ckpUseConstraints.Text = "Use constraints";
            this.ckpUseConstraints.CheckedChanged += new System.EventHandler(this.UseConstraints_CheckedChanged);
            // 
            // viewConstraints
            // 
            this.viewConstraints.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewConstraints.Location = new System.Drawing.Point(0, 23);
            this.viewConstraints.Name = "viewConstraints";
            this.viewConstraints.Size = new System.Drawing.Size(500, 154);
            this.viewConstraints.TabIndex = 0;
            // 
            // groupOther
            // 
            this.groupOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupOther.BackColor = System.Drawing.SystemColors.Window;
            this.groupOther.Controls.Add(this.panelOther);
            this.groupOther.Location = new System.Drawing.Point(0, 455);
            this.groupOther.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupOther.Name = "groupOther";
            this.groupOther.Size = new System.Drawing.Size(500, 85);
            this.groupOther.TabIndex = 4;
            this.groupOther.TabStop = false;
            this.groupOther.Text = "Miscellaneous";
            this.groupOther.SizeChanged += new System.EventHandler(this.Other_SizeChanged);
            // 
            // panelOther
            // 
            this.panelOther.Controls.Add(this.numTargetAcceptance);
            this.panelOther.Controls.Add(this.numRandomSeed);
            this.panelOther.Location = new System.Drawing.Point(0, 20);
            this.panelOther.Margin = new System.Windows.Forms.Padding(0);
            this.panelOther.Name = "panelOther";
            this.panelOther.Padding = new System.Windows.Forms.Padding(3);
            this.panelOther.Size = new System.Drawing.Size(500, 65);
            this.panelOther.TabIndex = 0;
            // 
            // numTargetAcceptance
            // 
            this.numTargetAcceptance.AllowDecimal = true;
            this.numTargetAcceptance.AllowNegative = false;
            this.numTargetAcceptance.Default = 0.3D;
            this.numTargetAcceptance.ErrorColor = System.Drawing.Color.Red;
            this.numTargetAcceptance.Location = new System.Drawing.Point(6, 8);
            this.numTargetAcceptance.Max = 0.99D;
            this.numTargetAcceptance.Min = 0.01D;
            this.numTargetAcceptance.Name = "numTargetAcceptance";
            this.numTargetAcceptance.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.numTargetAcceptance.NumberFieldWidth = 75;
            this.numTargetAcceptance.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numTargetAcceptance.Size = new System.Drawing.Size(453, 20);
            this.numTargetAcceptance.TabIndex = 0;
            this.numTargetAcceptance.Text = "Target acceptance";
            this.numTargetAcceptance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numTargetAcceptance.TextColor = System.Drawing.SystemColors.ControlText;
            this.numTargetAcceptance.Value = 0.3D;
            // 
            // EstimationSettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.Controls.Add(this.groupIterations);
            this.Controls.Add(this.groupData);
            this.Controls.Add(this.groupRespFilters);
            this.Controls.Add(this.groupConstraints);
            this.Controls.Add(this.groupOther);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "EstimationSettingsView";
            this.Size = new System.Drawing.Size(500, 540);
            this.groupIterations.ResumeLayout(false);
            this.panelIterations.ResumeLayout(false);
            this.groupData.ResumeLayout(false);
            this.panelBuild.ResumeLayout(false);
            this.groupRespFilters.ResumeLayout(false);
            this.ckpRespFilters.ResumeLayout(false);
            this.groupConstraints.ResumeLayout(false);
            this.ckpUseConstraints.ResumeLayout(false);
            this.groupOther.ResumeLayout(false);
            this.panelOther.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblIterSummary;
        private System.Windows.Forms.CheckBox ckSaveRandomDraws;
        private System.Windows.Forms.CheckBox ckEstimateNone;
        private System.Windows.Forms.RadioButton rdDummyCoding;
        private System.Windows.Forms.RadioButton rdEffectsCoding;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numBurnInIterations;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numSavedDraws;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numSkipDraws;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numSkipLog;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numTaskWeight;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numRandomSeed;
		private Core.GroupPanel groupIterations;
		private System.Windows.Forms.Panel panelIterations;
		private Core.GroupPanel groupData;
		private System.Windows.Forms.Panel panelBuild;
		private Core.GroupPanel groupRespFilters;
		private Core.GroupPanel groupConstraints;
		private Core.GroupPanel groupOther;
		private System.Windows.Forms.Panel panelOther;
		private Core.CheckBoxPanel ckpUseConstraints;
        private Desktop.WinForms.Data.Cbc.ConstraintView viewConstraints;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numSkipGraph;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numTargetAcceptance;
        private System.Windows.Forms.Label lblBestWorst;
        private System.Windows.Forms.ComboBox cbBestWorst;
        private Core.CheckBoxPanel ckpRespFilters;
        private BRASATEC.Desktop.WinForms.Data.Core.RespondentFilterView viewRespondentFilters;
    }
}
