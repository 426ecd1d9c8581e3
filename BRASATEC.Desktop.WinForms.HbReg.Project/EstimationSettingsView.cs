/*
 * A WinForms user control that edits a model's estimation settings: iteration counts and skip
 * factors, a data option, constraints, target acceptance and the random seed. Initialize must run
 * after construction; it copies current values and limits from the model's settings into the
 * number controls and then subscribes their ValueChanged handlers, so later edits write straight
 * back into the shared settings object. Edits to burn-in, saved draws and skip draws also rebuild
 * a summary label. Four collapsible groups are stacked vertically, and each group's SizeChanged
 * handler moves the groups below it and resizes the control to the last group's bottom.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.HbReg.Project;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.HbReg.Data;
using BRASATEC.Desktop.Data.HbReg.Core;

namespace BRASATEC.Desktop.WinForms.HbReg.Project
{
    [ExcludeFromCodeCoverage]
    public class EstimationSettingsView : UserControl
    {
        /// <summary>
        /// Stores nothing itself: the state lives in groupIterations, and the three properties
        /// below pass through to their own groups the same way.
        /// </summary>
        [DefaultValue(false)]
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

        [DefaultValue(false)]
        public bool DataClosed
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

        [DefaultValue(false)]
        public bool ConstraintsClosed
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

        [DefaultValue(false)]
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

        /// <summary>
        /// Filled by UpdateIterationSummary with burn-in, saved draws times skip factor, skip
        /// factor, and that product plus burn-in.
        /// </summary>
        private const string strSaveDrawsIterationSummary =
            "Estimation will run {0} iterations before" +
            " assuming convergence, and then {1} iterations while saving each {2} iteration(s), for a total of {3} iterations.";

        /// <summary>
        /// Shown in place of the summary when any of its three inputs fails IsValid.
        /// </summary>
        private const string strSummaryError = "The summary cannot be shown while some settings are invalid.";

        /// <summary>
        /// Added into the panel-centering formulas; it is 0 whenever the vertical scrollbar is
        /// hidden.
        /// </summary>
        private int ScrollBarWidth
        {
            get
            {
                return VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0;
            }
        }

        public EstimationSettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call before the user edits anything: the two check-box handlers are wired in
        /// InitializeComponent and dereference Model or EstimationSettings, which stay null until
        /// here.
        /// </summary>
        public void Initialize(IModel model, IVariableInfo varinfo, IWinFormsApplicationSettings appsettings)
        {
            Model = model;
            EstimationSettings = Model.Settings;

            // Value is set before subscribing, so loading neither writes the value back into the
            // settings nor rebuilds the summary once per control; the summary is built once
            // further down.
            numBurnInIterations.Value = EstimationSettings.BurnInIterations;
            numBurnInIterations.Default = EstimationSettings.BurnInIterationsDefaults.Value;
            numBurnInIterations.Min = EstimationSettings.BurnInIterationsDefaults.Min;
            numBurnInIterations.Max = EstimationSettings.BurnInIterationsDefaults.Max;
            numBurnInIterations.ValueChanged += numBurnInIterations_ValueChanged;
            numBurnInIterations.ValueChanged += UpdateIterationSummary;

            numSavedDraws.Value = EstimationSettings.SavedDrawDount;
            numSavedDraws.Default = EstimationSettings.SavedDrawCountDefaults.Value;
            numSavedDraws.Min = EstimationSettings.SavedDrawCountDefaults.Min;
            numSavedDraws.Max = EstimationSettings.SavedDrawCountDefaults.Max;
            numSavedDraws.ValueChanged += numSavedDraws_ValueChanged;
            numSavedDraws.ValueChanged += UpdateIterationSummary;

            // This handler is already wired, so if the check state changes here the same value is
            // written back to the settings.
            ckSaveRandomDraws.Checked = EstimationSettings.SaveRandomDraws;

            numSkipDraws.Value = EstimationSettings.SkipDraws;
            numSkipDraws.Default = EstimationSettings.SkipDrawsDefaults.Value;
            numSkipDraws.Min = EstimationSettings.SkipDrawsDefaults.Min;
            numSkipDraws.Max = EstimationSettings.SkipDrawsDefaults.Max;
            numSkipDraws.ValueChanged += numSkipDraws_ValueChanged;
            numSkipDraws.ValueChanged += UpdateIterationSummary;

            numSkipGraph.Value = EstimationSettings.SkipGraph;
            numSkipGraph.Default = EstimationSettings.SkipGraphDefaults.Value;
            numSkipGraph.Min = EstimationSettings.SkipGraphDefaults.Min;
            numSkipGraph.Max = EstimationSettings.SkipGraphDefaults.Max;
            numSkipGraph.ValueChanged += numSkipGraph_ValueChanged;

            numSkipLog.Value = EstimationSettings.SkipLog;
            numSkipLog.Default = EstimationSettings.SkipLogDefaults.Value;
            numSkipLog.Min = EstimationSettings.SkipLogDefaults.Min;
            numSkipLog.Max = EstimationSettings.SkipLogDefaults.Max;
            numSkipLog.ValueChanged += numSkipLog_ValueChanged;

            // Runs only after all three summary inputs hold their loaded values.
            UpdateIterationSummary(this, EventArgs.Empty);

            ckIncludeConstant.Checked = EstimationSettings.IncludeConstant;

            ckpUseConstraints.Checked = Model.ConstraintInfo.Enabled;

            // Repeated here because CheckedChanged does not fire when the loaded state equals the
            // current one.
            viewConstraints.Enabled = ckpUseConstraints.Checked;
            // The model must also implement IConstraintDataProvider, or this cast throws
            // InvalidCastException.
            viewConstraints.Initialize(model.ConstraintInfo, (IConstraintDataProvider)model, varinfo, appsettings);

            numTargetAcceptance.Value = EstimationSettings.TargetAcceptance;
            numTargetAcceptance.Default = EstimationSettings.TargetAcceptanceDefaults.Value;
            numTargetAcceptance.Min = EstimationSettings.TargetAcceptanceDefaults.Min;
            numTargetAcceptance.Max = EstimationSettings.TargetAcceptanceDefaults.Max;
            numTargetAcceptance.ValueChanged += numTargetAcceptance_ValueChanged;

            numRandomSeed.Value = EstimationSettings.RandomSeed;
            numRandomSeed.Default = EstimationSettings.RandomSeedDefaults.Value;
            numRandomSeed.Min = EstimationSettings.RandomSeedDefaults.Min;
            numRandomSeed.Max = EstimationSettings.RandomSeedDefaults.Max;
            numRandomSeed.ValueChanged += numRandomSeed_ValueChanged;

        }

        /// <summary>
        /// Resets through the controls rather than the settings object, so each control's changed
        /// handler writes its default into the settings and refreshes the summary; bWarn false
        /// skips the Yes/No prompt. Unchecking the constraint panel also disables constraints in
        /// the model.
        /// </summary>
        public void RestoreDefaultSettings(bool bWarn)
        {
            if (bWarn)
            {
                if (MessageBox.Show("This will restore the default estimation settings.  Do you want to continue?",
                    "Restore Defaults", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
            }

            numBurnInIterations.Value = numBurnInIterations.Default;
            numSavedDraws.Value = numSavedDraws.Default;
            ckSaveRandomDraws.Checked = EstimationSettings.SaveRandomDrawsDefault;
            numSkipDraws.Value = numSkipDraws.Default;
            numSkipGraph.Value = numSkipGraph.Default;
            numSkipLog.Value = numSkipLog.Default;
            ckIncludeConstant.Checked = EstimationSettings.IncludeConstantDefault;
            ckpUseConstraints.Checked = false;
            numTargetAcceptance.Value = numTargetAcceptance.Default;
            numRandomSeed.Value = numRandomSeed.Default;
        }

        #region Control Event Handlers

        /// <summary>
        /// Centers the panel and restacks every group below it 5 pixels apart. Example: group width
        /// 500, panel width 500, scrollbar 17 gives (500 - 500 + 17) / 2 = 8; Math.Max keeps the
        /// left edge at 0 when the group is narrower. Setting Height to the last group's bottom
        /// lets AutoScroll see the whole content.
        /// </summary>
        private void groupIterations_SizeChanged(object sender, EventArgs e)
        {
            panelIterations.Left = Math.Max((groupIterations.Width - panelIterations.Width + this.ScrollBarWidth) / 2, 0);
            groupData.Top = groupIterations.Bottom + 5;
            groupConstraints.Top = groupData.Bottom + 5;
            groupOther.Top = groupConstraints.Bottom + 5;
            this.Height = groupOther.Bottom;
            this.Invalidate();
        }

        private void numBurnInIterations_ValueChanged(object sender, EventArgs e)
        {
            // The control disallows decimals, so the conversion to int only drops a fractional
            // part of zero.
            EstimationSettings.BurnInIterations = Convert.ToInt32(numBurnInIterations.Value);
        }

        private void numSavedDraws_ValueChanged(object sender, EventArgs e)
        {
            EstimationSettings.SavedDrawDount = Convert.ToInt32(numSavedDraws.Value);
        }

        private void ckSaveRandomDraws_CheckedChanged(object sender, EventArgs e)
        {
            EstimationSettings.SaveRandomDraws = ckSaveRandomDraws.Checked;
        }

        private void numSkipDraws_ValueChanged(object sender, EventArgs e)
        {
            EstimationSettings.SkipDraws = Convert.ToInt32(numSkipDraws.Value);
        }

        private void numSkipGraph_ValueChanged(object sender, EventArgs e)
        {
            EstimationSettings.SkipGraph = Convert.ToInt32(numSkipGraph.Value);
        }

        private void numSkipLog_ValueChanged(object sender, EventArgs e)
        {
            EstimationSettings.SkipLog = Convert.ToInt32(numSkipLog.Value);
        }

        /// <summary>
        /// Same as the iterations handler, but only the groups below the data group are moved.
        /// </summary>
        private void groupData_SizeChanged(object sender, EventArgs e)
        {
            panelData.Left = Math.Max((groupData.Width - panelData.Width + this.ScrollBarWidth) / 2, 0);
            groupConstraints.Top = groupData.Bottom + 5;
            groupOther.Top = groupConstraints.Bottom + 5;
            this.Height = groupOther.Bottom;
            this.Invalidate();
        }

        private void ckIncludeConstant_CheckedChanged(object sender, EventArgs e)
        {
            EstimationSettings.IncludeConstant = ckIncludeConstant.Checked;
        }

        /// <summary>
        /// No centering here because the checkbox panel fills the group by docking.
        /// </summary>
        private void groupConstraints_SizeChanged(object sender, EventArgs e)
        {
            groupOther.Top = groupConstraints.Bottom + 5;
            this.Height = groupOther.Bottom;
            this.Invalidate();
        }

        /// <summary>
        /// Keeps the model's constraint flag and the editor's enabled state in step.
        /// </summary>
        private void ckpUseConstraints_CheckedChanged(object sender, EventArgs e)
        {
            Model.ConstraintInfo.Enabled = ckpUseConstraints.Checked;
            viewConstraints.Enabled = ckpUseConstraints.Checked;
        }

        private void groupOther_SizeChanged(object sender, EventArgs e)
        {
            panelOther.Left = Math.Max((groupOther.Width - panelOther.Width + this.ScrollBarWidth) / 2, 0);
            this.Height = groupOther.Bottom;
            this.Invalidate();
        }

        private void numTargetAcceptance_ValueChanged(object sender, EventArgs e)
        {
            // Kept as a fraction without int conversion, since this is the only setting whose
            // control allows decimals.
            EstimationSettings.TargetAcceptance = numTargetAcceptance.Value;
        }

        private void numRandomSeed_ValueChanged(object sender, EventArgs e)
        {
            EstimationSettings.RandomSeed = Convert.ToInt32(numRandomSeed.Value);
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Shared by three controls, so sender is ignored and all three values are reread. Example:
        /// burn-in 10000, saved draws 2000, skip 10 gives 10000, then 20000 iterations saving each
        /// 10th, for a total of 30000.
        /// </summary>
        private void UpdateIterationSummary(object sender, EventArgs e)
        {
            if (numBurnInIterations.IsValid() && numSavedDraws.IsValid() && numSkipDraws.IsValid())
            {
                int burnIn = Convert.ToInt32(numBurnInIterations.Value);
                int savedDraws = Convert.ToInt32(numSavedDraws.Value);
                int skipDraws = Convert.ToInt32(numSkipDraws.Value);

                lblIterSummary.Text = string.Format(strSaveDrawsIterationSummary,
                    burnIn, savedDraws * skipDraws, skipDraws, (savedDraws * skipDraws) + burnIn);
            }
            else
            {
                lblIterSummary.Text = strSummaryError;
            }
        }
        #endregion

        /// <summary>
        /// Releases designer components when present, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The zero Min, Max, Default and Value set here on the integer settings are replaced in
        /// Initialize from the settings' defaults; the group SizeChanged layout handlers are wired
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            numRandomSeed = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            numSkipLog = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            numSkipDraws = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            numSavedDraws = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            numBurnInIterations = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            lblIterSummary = new System.Windows.Forms.Label();
            groupIterations = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            panelIterations = new System.Windows.Forms.Panel();
            ckSaveRandomDraws = new System.Windows.Forms.CheckBox();
            numSkipGraph = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            groupOther = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            panelOther = new System.Windows.Forms.Panel();
            numTargetAcceptance = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            groupConstraints = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            ckpUseConstraints = new BRASATEC.Desktop.WinForms.Core.CheckBoxPanel();
            viewConstraints = new BRASATEC.Desktop.WinForms.HbReg.Data.ConstraintView();
            groupData = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            panelData = new System.Windows.Forms.Panel();
            ckIncludeConstant = new System.Windows.Forms.CheckBox();
            groupIterations.SuspendLayout();
            panelIterations.SuspendLayout();
            groupOther.SuspendLayout();
            panelOther.SuspendLayout();
            groupConstraints.SuspendLayout();
            ckpUseConstraints.SuspendLayout();
            groupData.SuspendLayout();
            panelData.SuspendLayout();
            SuspendLayout();
            // 
            // numRandomSeed
            // 
            numRandomSeed.AllowDecimal = false;
            numRandomSeed.AllowNegative = false;
            numRandomSeed.Default = 0D;
            numRandomSeed.ErrorColor = System.Drawing.Color.Red;
            numRandomSeed.Location = new System.Drawing.Point(6, 34);
            numRandomSeed.Max = 0D;
            numRandomSeed.Min = 0D;
            numRandomSeed.Name = "numRandomSeed";
            numRandomSeed.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            numRandomSeed.NumberFieldWidth = 75;
            numRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
            numRandomSeed.Size = new System.Drawing.Size(453, 20);
            numRandomSeed.TabIndex = 1;
            numRandomSeed.Text = "Starting seed (0 = use random)";
            numRandomSeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            numRandomSeed.TextColor = System.Drawing.SystemColors.ControlText;
            numRandomSeed.Value = 0D;
            // 
            // numSkipLog
            // 
            numSkipLog.AllowDecimal = false;
            numSkipLog.AllowNegative = false;
            numSkipLog.Default = 0D;
            numSkipLog.ErrorColor = System.Drawing.Color.Red;
            numSkipLog.Location = new System.Drawing.Point(6, 136);
            numSkipLog.Max = 0D;
            numSkipLog.Min = 0D;
            numSkipLog.Name = "numSkipLog";
            numSkipLog.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            numSkipLog.NumberFieldWidth = 75;
            numSkipLog.OutOfRangeText = "This value must be between {0} and {1}.";
            numSkipLog.Size = new System.Drawing.Size(453, 20);
            numSkipLog.TabIndex = 5;
            numSkipLog.Text = "Skip factor for printing in log file";
            numSkipLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            numSkipLog.TextColor = System.Drawing.SystemColors.ControlText;
            numSkipLog.Value = 0D;
            // 
            // numSkipDraws
            // 
            numSkipDraws.AllowDecimal = false;
            numSkipDraws.AllowNegative = false;
            numSkipDraws.Default = 0D;
            numSkipDraws.ErrorColor = System.Drawing.Color.Red;
            numSkipDraws.Location = new System.Drawing.Point(6, 84);
            numSkipDraws.Max = 0D;
            numSkipDraws.Min = 0D;
            numSkipDraws.Name = "numSkipDraws";
            numSkipDraws.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            numSkipDraws.NumberFieldWidth = 75;
            numSkipDraws.OutOfRangeText = "This value must be between {0} and {1}.";
            numSkipDraws.Size = new System.Drawing.Size(453, 20);
            numSkipDraws.TabIndex = 3;
            numSkipDraws.Text = "Skip factor for saving random draws";
            numSkipDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            numSkipDraws.TextColor = System.Drawing.SystemColors.ControlText;
            numSkipDraws.Value = 0D;
            // 
            // numSavedDraws
            // 
            numSavedDraws.AllowDecimal = false;
            numSavedDraws.AllowNegative = false;
            numSavedDraws.Default = 0D;
            numSavedDraws.ErrorColor = System.Drawing.Color.Red;
            numSavedDraws.Location = new System.Drawing.Point(6, 32);
            numSavedDraws.Max = 0D;
            numSavedDraws.Min = 0D;
            numSavedDraws.Name = "numSavedDraws";
            numSavedDraws.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            numSavedDraws.NumberFieldWidth = 75;
            numSavedDraws.OutOfRangeText = "This value must be between {0} and {1}.";
            numSavedDraws.Size = new System.Drawing.Size(453, 20);
            numSavedDraws.TabIndex = 1;
            numSavedDraws.Text = "Number of draws to be used for each respondent";
            numSavedDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            numSavedDraws.TextColor = System.Drawing.SystemColors.ControlText;
            numSavedDraws.Value = 0D;
            // 
            // numBurnInIterations
            // 
            numBurnInIterations.AllowDecimal = false;
            numBurnInIterations.AllowNegative = false;
            numBurnInIterations.Default = 0D;
            numBurnInIterations.ErrorColor = System.Drawing.Color.Red;
            numBurnInIterations.Location = new System.Drawing.Point(6, 6);
            numBurnInIterations.Max = 0D;
            numBurnInIterations.Min = 0D;
            numBurnInIterations.Name = "numBurnInIterations";
            numBurnInIterations.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            numBurnInIterations.NumberFieldWidth = 75;
            numBurnInIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            numBurnInIterations.Size = new System.Drawing.Size(453, 20);
            numBurnInIterations.TabIndex = 0;
            numBurnInIterations.Text = "Number of iterations before using results";
            numBurnInIterations.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            numBurnInIterations.TextColor = System.Drawing.SystemColors.ControlText;
            numBurnInIterations.Value = 0D;
            // 
            // lblIterSummary
            // 
            lblIterSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblIterSummary.ForeColor = System.Drawing.Color.Blue;
            lblIterSummary.Location = new System.Drawing.Point(6, 159);
            lblIterSummary.Name = "lblIterSummary";
            lblIterSummary.Size = new System.Drawing.Size(453, 48);
            lblIterSummary.TabIndex = 6;
            lblIterSummary.Text = "Estimation will run xxxxxxx iterations before assuming convergence, and then xxxxxxx" +
    " iterations while saving each xth iteration, for a total of xxxxxx iterations.";
            // 
            // groupIterations
            // 
            groupIterations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupIterations.BackColor = System.Drawing.SystemColors.Window;
            groupIterations.Controls.Add(panelIterations);
            groupIterations.Location = new System.Drawing.Point(0, 0);
            groupIterations.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            groupIterations.Name = "groupIterations";
            groupIterations.Size = new System.Drawing.Size(500, 230);
            groupIterations.TabIndex = 0;
            groupIterations.TabStop = false;
            groupIterations.Text = "Iterations";
            groupIterations.SizeChanged += groupIterations_SizeChanged;
            // 
            // panelIterations
            // 
            panelIterations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            panelIterations.Controls.Add(ckSaveRandomDraws);
            panelIterations.Controls.Add(numSkipGraph);
            panelIterations.Controls.Add(numSkipLog);
            panelIterations.Controls.Add(numBurnInIterations);
            panelIterations.Controls.Add(numSkipDraws);
            panelIterations.Controls.Add(numSavedDraws);
            panelIterations.Controls.Add(lblIterSummary);
            panelIterations.Location = new System.Drawing.Point(0, 20);
            panelIterations.Margin = new System.Windows.Forms.Padding(0);
            panelIterations.Name = "panelIterations";
            panelIterations.Padding = new System.Windows.Forms.Padding(3);
            panelIterations.Size = new System.Drawing.Size(500, 210);
            panelIterations.TabIndex = 0;
            // 
            // ckSaveRandomDraws
            // 
            ckSaveRandomDraws.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ckSaveRandomDraws.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            ckSaveRandomDraws.Location = new System.Drawing.Point(71, 58);
            ckSaveRandomDraws.Name = "ckSaveRandomDraws";
            ckSaveRandomDraws.Size = new System.Drawing.Size(327, 20);
            ckSaveRandomDraws.TabIndex = 2;
            ckSaveRandomDraws.Text = "Save random draws";
            ckSaveRandomDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            ckSaveRandomDraws.CheckedChanged += ckSaveRandomDraws_CheckedChanged;
            // 
            // numSkipGraph
            // 
            numSkipGraph.AllowDecimal = false;
            numSkipGraph.AllowNegative = false;
            numSkipGraph.Default = 0D;
            numSkipGraph.ErrorColor = System.Drawing.Color.Red;
            numSkipGraph.Location = new System.Drawing.Point(6, 110);
            numSkipGraph.Max = 0D;
            numSkipGraph.Min = 0D;
            numSkipGraph.Name = "numSkipGraph";
            numSkipGraph.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            numSkipGraph.NumberFieldWidth = 75;
            numSkipGraph.OutOfRangeText = "This value must be between {0} and {1}.";
            numSkipGraph.Size = new System.Drawing.Size(453, 20);
            numSkipGraph.TabIndex = 4;
            numSkipGraph.Text = "Skip factor for displaying in graph";
            numSkipGraph.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            numSkipGraph.TextColor = System.Drawing.SystemColors.ControlText;
            numSkipGraph.Value = 0D;
            // 
            // groupOther
            // 
            groupOther.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupOther.BackColor = System.Drawing.SystemColors.Window;
            groupOther.Controls.Add(panelOther);
            groupOther.Location = new System.Drawing.Point(0, 655);
            groupOther.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            groupOther.Name = "groupOther";
            groupOther.Size = new System.Drawing.Size(500, 85);
            groupOther.TabIndex = 3;
            groupOther.TabStop = false;
            groupOther.Text = "Miscellaneous";
            groupOther.SizeChanged += groupOther_SizeChanged;
            // 
            // panelOther
            // 
            panelOther.Controls.Add(numTargetAcceptance);
            panelOther.Controls.Add(numRandomSeed);
            panelOther.Location = new System.Drawing.Point(0, 20);
            panelOther.Margin = new System.Windows.Forms.Padding(0);
            panelOther.Name = "panelOther";
            panelOther.Padding = new System.Windows.Forms.Padding(3);
            panelOther.Size = new System.Drawing.Size(500, 65);
            panelOther.TabIndex = 0;
            // 
            // numTargetAcceptance
            // 
            numTargetAcceptance.AllowDecimal = true;
            numTargetAcceptance.AllowNegative = false;
            numTargetAcceptance.Default = 0.3D;
            numTargetAcceptance.ErrorColor = System.Drawing.Color.Red;
            numTargetAcceptance.Location = new System.Drawing.Point(6, 8);
            numTargetAcceptance.Max = 0.99D;
            numTargetAcceptance.Min = 0.01D;
            numTargetAcceptance.Name = "numTargetAcceptance";
            numTargetAcceptance.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            numTargetAcceptance.NumberFieldWidth = 75;
            numTargetAcceptance.OutOfRangeText = "This value must be between {0} and {1}.";
            numTargetAcceptance.Size = new System.Drawing.Size(453, 20);
            numTargetAcceptance.TabIndex = 0;
            numTargetAcceptance.Text = "Target acceptance";
            numTargetAcceptance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            numTargetAcceptance.TextColor = System.Drawing.SystemColors.ControlText;
            numTargetAcceptance.Value = 0.3D;
            // 
            // groupConstraints
            // 
            groupConstraints.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupConstraints.BackColor = System.Drawing.SystemColors.Window;
            groupConstraints.Controls.Add(ckpUseConstraints);
            groupConstraints.Location = new System.Drawing.Point(0, 295);
            groupConstraints.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            groupConstraints.Name = "groupConstraints";
            groupConstraints.Size = new System.Drawing.Size(500, 355);
            groupConstraints.TabIndex = 2;
            groupConstraints.TabStop = false;
            groupConstraints.Text = "Constraints";
            groupConstraints.SizeChanged += groupConstraints_SizeChanged;
            // 
            // ckpUseConstraints
            // 
            ckpUseConstraints.BackColor = System.Drawing.SystemColors.Window;
            ckpUseConstraints.IndentedHeader = true;
            ckpUseConstraints.Controls.Add(viewConstraints);
            ckpUseConstraints.Dock = System.Windows.Forms.DockStyle.Fill;
            ckpUseConstraints.Location = new System.Drawing.Point(0, 20);
            ckpUseConstraints.Margin = new System.Windows.Forms.Padding(0);
            ckpUseConstraints.Name = "ckpUseConstraints";
            ckpUseConstraints.ShowClose = false;
            ckpUseConstraints.Size = new System.Drawing.Size(500, 335);
            ckpUseConstraints.TabIndex = 0;
            ckpUseConstraints.TabStop = false;
            ckpUseConstraints.Text = "Use constraints";
            ckpUseConstraints.CheckedChanged += ckpUseConstraints_CheckedChanged;
            // 
            // viewConstraints
            // 
            viewConstraints.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            viewConstraints.Location = new System.Drawing.Point(3, 23);
            viewConstraints.Name = "viewConstraints";
            viewConstraints.Size = new System.Drawing.Size(494, 309);
            viewConstraints.TabIndex = 0;
            // 
            // groupData
            // 
            groupData.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupData.BackColor = System.Drawing.SystemColors.Window;
            groupData.Controls.Add(panelData);
            groupData.Location = new System.Drawing.Point(0, 235);
            groupData.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            groupData.Name = "groupData";
            groupData.Size = new System.Drawing.Size(500, 55);
            groupData.TabIndex = 1;
            groupData.TabStop = false;
            groupData.Text = "Data";
            groupData.SizeChanged += groupData_SizeChanged;
            // 
            // panelData
            // 
            panelData.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            panelData.Controls.Add(ckIncludeConstant);
            panelData.Location = new System.Drawing.Point(0, 20);
            panelData.Margin = new System.Windows.Forms.Padding(0);
            panelData.Name = "panelData";
            panelData.Padding = new System.Windows.Forms.Padding(3);
            panelData.Size = new System.Drawing.Size(500, 35);
            panelData.TabIndex = 0;
            // 
            // ckIncludeConstant
            // 
            ckIncludeConstant.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ckIncludeConstant.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            ckIncludeConstant.Location = new System.Drawing.Point(71, 6);
            ckIncludeConstant.Name = "ckIncludeConstant";
            ckIncludeConstant.Size = new System.Drawing.Size(327, 20);
            ckIncludeConstant.TabIndex = 0;
            ckIncludeConstant.Text = "Include a constant (column with 1.0) in the design";
            ckIncludeConstant.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            ckIncludeConstant.CheckedChanged += ckIncludeConstant_CheckedChanged;
            // 
            // EstimationSettingsView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoScroll = true;
            Controls.Add(groupData);
            Controls.Add(groupIterations);
            Controls.Add(groupConstraints);
            Controls.Add(groupOther);
            Margin = new System.Windows.Forms.Padding(0);
            Name = "EstimationSettingsView";
            Size = new System.Drawing.Size(500, 740);
            groupIterations.ResumeLayout(false);
            panelIterations.ResumeLayout(false);
            groupOther.ResumeLayout(false);
            panelOther.ResumeLayout(false);
            groupConstraints.ResumeLayout(false);
            ckpUseConstraints.ResumeLayout(false);
            groupData.ResumeLayout(false);
            panelData.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private Label lblIterSummary;
        private NumberSetting numBurnInIterations;
        private NumberSetting numSavedDraws;
        private NumberSetting numSkipDraws;
        private NumberSetting numSkipLog;
        private NumberSetting numRandomSeed;

        private GroupPanel groupIterations;
        private Panel panelIterations;
        private GroupPanel groupOther;
        private Panel panelOther;
        private NumberSetting numSkipGraph;
        private NumberSetting numTargetAcceptance;
        private CheckBox ckSaveRandomDraws;
        private GroupPanel groupConstraints;
        private CheckBoxPanel ckpUseConstraints;
        private ConstraintView viewConstraints;
        private GroupPanel groupData;
        private Panel panelData;
        private CheckBox ckIncludeConstant;
        private IContainer components;

        #region Private Member Variables
        /// <summary>
        /// Both are set in Initialize; EstimationSettings is Model.Settings, held so the handlers
        /// can write to it directly.
        /// </summary>
        private IModel Model;
        private IHBProjectSettings EstimationSettings;
        #endregion
    }
}
