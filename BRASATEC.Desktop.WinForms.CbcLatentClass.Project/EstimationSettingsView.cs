/*
 * Shows and edits the estimation settings of a latent class project as one scrolling control of
 * six group panels. Initialize loads each control from the project, along with the default and
 * range values the project supplies, and then hooks change handlers so that every edit is written
 * straight back to the project. The numeric handlers for groups, replications, iterations,
 * convergence and task weight are attached only after their values are loaded, so loading does not
 * write those values back. RestoreDefaultSettings puts the defaults cached by Initialize back into
 * the same controls, and their change handlers carry the values on to the project. The SizeChanged
 * handlers keep each group's inner panel centred.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Analysis.Build.Cbc.Abstractions; // CbcBestWorstBuildOptions
using BRASATEC.Desktop.Data.Cbc.LatentClass.Project; // ILClassProject, IEstimationSettings
using BRASATEC.Desktop.WinForms.Core; // ComboBoxHelper<T>, GroupPanel, CheckBoxPanel
using BRASATEC.Desktop.WinForms.Data.Cbc; // ConstraintView
using BRASATEC.Desktop.WinForms.Data.Core; // NumberSetting, RespondentFilterView, RespondentWeightView
using BRASATEC.Extensions.Core; // EnumerationExtensions.GetValues<T>

namespace BRASATEC.Desktop.WinForms.CbcLatentClass.Project
{
    /// <summary>
    /// Most handlers read Project without a null check, so Initialize must run before the user can
    /// change any control.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class EstimationSettingsView : UserControl
    {
        //
        // Public Members
        //

        public event HelpEventHandler SolutionsHelpRequested
        {
            // Subscriptions go straight to the group panel's own HelpRequested event, so this
            // control keeps no handler list of its own; the five other help events below follow
            // the same pattern.
            add { groupSolutions.HelpRequested += value; }
            remove { groupSolutions.HelpRequested -= value; }
        }

        public event HelpEventHandler DataHelpRequested
        {
            add { groupData.HelpRequested += value; }
            remove { groupData.HelpRequested -= value; }
        }

        public event HelpEventHandler ConstraintsHelpRequested
        {
            add { groupConstraints.HelpRequested += value; }
            remove { groupConstraints.HelpRequested -= value; }
        }

        public event HelpEventHandler RespondentFiltersHelpRequested
        {
            add { groupRespFilters.HelpRequested += value; }
            remove { groupRespFilters.HelpRequested -= value; }
        }

        public event HelpEventHandler RespondentWeightsHelpRequested
        {
            add { groupRespWeights.HelpRequested += value; }
            remove { groupRespWeights.HelpRequested -= value; }
        }

        public event HelpEventHandler OtherHelpRequested
        {
            add { groupOther.HelpRequested += value; }
            remove { groupOther.HelpRequested -= value; }
        }

        public EstimationSettingsView()
        {
            InitializeComponent();
            // Returns early in design mode, so the designer never runs the combo setup below.
            if (this.DesignMode) { return; }

            // Fills the combo from every value of the enum; the change handler depends on this,
            // since it casts SelectedValue back to that enum type.
            ComboBoxHelper<CbcBestWorstBuildOptions>.CreateHelpers(
                ref cbBestWorst,
                EnumerationExtensions.GetValues<CbcBestWorstBuildOptions>()
            );
        }

        /// <summary>
        /// Call once, after construction, with a non-null project. Every call attaches the event
        /// handlers again, including the lambda on the demographic data.
        /// </summary>
        public void Initialize(ILClassProject project)
        {
            this.Project = project;

            // If the user selects a new demographic file, we need to refresh
            // the variables list in filters/weights.
            this.Project.DemographicData.DemographicFileChanged +=
                (object sender, EventArgs e) =>
                {
                    // The filter and weight views list the demographic variables, so both must
                    // reload when the source file changes.
                    viewRespondentFilters.RefreshFilters();
                    viewRespondentWeights.RefreshWeights();
                };

            // Solutions panel

            Int32 iDefault = 0;
            // These three locals are reused by every Get*Default call below, and each call
            // overwrites all three.
            Int32 iMin = 0;
            Int32 iMax = 0;

            Double dDefault = 0;
            Double dMin = 0;
            Double dMax = 0;

            // Min number of groups

            this.Project.GetMinGroupsDefault(ref iDefault, ref iMin, ref iMax);

            // Value is set before ValueChanged is hooked, so this load does not write MinGroups
            // back to the project or refresh the summary.
            numMinGroups.Value = this.Project.MinGroups;
            numMinGroups.Default = iDefault;
            numMinGroups.Min = iMin;
            numMinGroups.Max = iMax;

            this.numMinGroups.ValueChanged += new EventHandler(this.numMinGroups_ValueChanged);
            // Multicast handlers run in the order they were added, so the project is updated
            // before the summary text is rebuilt.
            this.numMinGroups.ValueChanged += new EventHandler(this.UpdateSummary);

            // Max number of groups

            this.Project.GetMaxGroupsDefault(ref iDefault, ref iMin, ref iMax);

            numMaxGroups.Value = this.Project.MaxGroups;
            numMaxGroups.Default = iDefault;
            numMaxGroups.Min = iMin;
            numMaxGroups.Max = iMax;

            this.numMaxGroups.ValueChanged += new EventHandler(this.numMaxGroups_ValueChanged);
            this.numMaxGroups.ValueChanged += new EventHandler(this.UpdateSummary);

            // Num replications

            this.Project.GetNumReplicationsDefault(ref iDefault, ref iMin, ref iMax);

            numNumReplications.Value = this.Project.NumReplications;
            numNumReplications.Default = iDefault;
            numNumReplications.Min = iMin;
            numNumReplications.Max = iMax;

            this.numNumReplications.ValueChanged += new EventHandler(this.numNumReplications_ValueChanged);
            this.numNumReplications.ValueChanged += new EventHandler(this.UpdateSummary);

            // Max iterations

            this.Project.GetMaxIterationsDefault(ref iDefault, ref iMin, ref iMax);

            numMaxIterations.Value = this.Project.MaxIterations;
            numMaxIterations.Default = iDefault;
            numMaxIterations.Min = iMin;
            numMaxIterations.Max = iMax;

            // Iterations and the convergence limit play no part in the summary, so only the
            // write-back handler is attached here.
            this.numMaxIterations.ValueChanged += new EventHandler(this.numMaxIterations_ValueChanged);

            // Log likelihood convergence limit

            this.Project.GetConvergenceLimitDefault(ref dDefault, ref dMin, ref dMax);

            numConvergenceLimit.Value = this.Project.ConvergenceLimit;
            numConvergenceLimit.Default = dDefault;
            numConvergenceLimit.Min = dMin;
            numConvergenceLimit.Max = dMax;

            this.numConvergenceLimit.ValueChanged += new EventHandler(this.numConvergenceLimit_ValueChanged);

            // No ValueChanged has fired during loading, so the summary is built once here; this
            // replaces the designer's placeholder label text.
            this.UpdateSummary(this, EventArgs.Empty);

            // Data Coding panel

            // Task weight

            this.Project.GetTaskWeightDefault(ref dDefault, ref dMin, ref dMax);

            numTaskWeight.Value = this.Project.TaskWeight;
            numTaskWeight.Default = dDefault;
            numTaskWeight.Min = dMin;
            numTaskWeight.Max = dMax;

            this.numTaskWeight.ValueChanged += new EventHandler(this.numTaskWeight_ValueChanged);

            // Include "none" parameter

            bEstimateNoneDefault = this.Project.GetEstimateNoneDefault();
            // This handler was wired in InitializeComponent and Project is already set, so a
            // change of Checked here writes the same value back to the project.
            this.ckEstimateNone.Checked = this.Project.EstimateNone;

            // Best/worst selection

            enumBWTypeDefault = this.Project.GetBestWorstTaskTypeDefault();
            // SelectedValue is the enum value itself, which the CreateHelpers setup in the
            // constructor allows.
            this.cbBestWorst.SelectedValue = this.Project.BestWorstTaskType;

            // Constraints panel

            // Use constraints on/off

            bUseConstraintsDefault = this.Project.GetUseConstraintsDefault();
            this.ckpUseConstraints.Checked = this.Project.UseConstraints;

            // The enabled state is set directly so the constraint editor matches the loaded flag,
            // whatever the checkbox's change handler did during the load above.
            this.viewConstraints.Enabled = this.Project.UseConstraints;

            // The constraint view gets both the attribute info and the constraint info, so it can
            // edit the project's constraints on its own.
            this.viewConstraints.Initialize(
                this.Project.AttributeInfo,
                this.Project.ConstraintInfo
            );

            // Constrain group scales

            this.ckUseScaleConstraints.Checked = this.Project.UseScaleConstraints;

            // Respondent filters panel

            // Use respondent filters on/off

            bUseRespFilterDefault = this.Project.GetUseRespondentFilterDefault();
            this.ckpRespFilters.Checked = this.Project.UseRespondentFilter;

            // Like the constraint view, the filter editor is enabled only while filtering is
            // switched on.
            this.viewRespondentFilters.Enabled = this.Project.UseRespondentFilter;

            // The adapter wraps the project's demographic data in the form the filter view takes.
            // The weights view below gets a separate adapter over the same data.
            this.viewRespondentFilters.Initialize(
                new Desktop.Legacy.Demographics.DemographicVariableInfoAdapter(
                    this.Project.DemographicData
                ),
                this.Project.RespondentFilterInfo
            );

            // Respondent Weights panel

            this.viewRespondentWeights.Initialize(
                new Desktop.Legacy.Demographics.DemographicVariableInfoAdapter(
                    this.Project.DemographicData
                ),
                this.Project.RespondentWeightInfo
            );

            // Other panel

            // Tabulate solutions on/off

            bTabulateSolutionsDefault = this.Project.GetTabulateSolutionsDefault();
            this.ckTabulateSolutions.Checked = this.Project.TabulateSolutions;

            // Display rescaled utils on/off

            bDisplayRescaledUtilsDefault = this.Project.GetDisplayRescaledUtilsDefault();
            this.ckDisplayRescaledUtils.Checked = this.Project.DisplayRescaledUtils;

            // Starting seed

            this.Project.GetRandomSeedDefault(ref iDefault, ref iMin, ref iMax);

            // numRandomSeed's handler was attached in the designer, so loading the seed here can
            // write it back to the project.
            numRandomSeed.Value = this.Project.RandomSeed;
            numRandomSeed.Default = iDefault;
            numRandomSeed.Min = iMin;
            numRandomSeed.Max = iMax;
        }

        /// <summary>
        /// With bWarn true, the user must confirm first. Each default is then assigned through its
        /// control, so the usual change handlers copy it into the project.
        /// </summary>
        public void RestoreDefaultSettings(bool bWarn)
        {
            if (bWarn)
            {
                var result = MessageBox.Show("This will restore the default estimation settings.  "
                                           + "Do you want to continue?", "Restore Defaults",
                                           MessageBoxButtons.YesNo,
                                           MessageBoxIcon.Question);
                // Answering No leaves every setting as it was.
                if (result == DialogResult.No)
                {
                    return; // abort
                }
            }

            // Solutions panel
            numMinGroups.Value = numMinGroups.Default;
            // Setting each Value to its Default runs the ValueChanged handlers attached in
            // Initialize, so the project and the summary text are both updated.
            numMaxGroups.Value = numMaxGroups.Default;
            numNumReplications.Value = numNumReplications.Default;
            numMaxIterations.Value = numMaxIterations.Default;
            numConvergenceLimit.Value = numConvergenceLimit.Default;

            // Data Coding panel
            numTaskWeight.Value = numTaskWeight.Default;
            ckEstimateNone.Checked = bEstimateNoneDefault;
            // enumBWTypeDefault holds the value cached by Initialize; if Initialize never ran, it
            // is the enum's zero value.
            cbBestWorst.SelectedValue = enumBWTypeDefault;

            // Constraints panel
            ckpUseConstraints.Checked = bUseConstraintsDefault;
            // The scale-constraint default is not cached like the others, so it is read from the
            // project each time.
            ckUseScaleConstraints.Checked = this.Project.GetUseScaleConstraintsDefault();

            // Respondent Filters panel
            ckpRespFilters.Checked = bUseRespFilterDefault;

            // Respondent Weights panel
            this.Project.RespondentWeightInfo.WeightingVariable = 0;
            // The weighting variable is cleared on the project directly, and the list selection is
            // also moved to index 0 so the view matches.
            viewRespondentWeights.SelectedIndex = 0;

            // Other panel
            ckDisplayRescaledUtils.Checked = bDisplayRescaledUtilsDefault;
            ckTabulateSolutions.Checked = bTabulateSolutionsDefault;
            numRandomSeed.Value = numRandomSeed.Default;
        }

        //
        // Private Members
        //

        private const String strSolutionsSummary = "Estimation will run solutions between {0} and {1} "
                                                 + "groups, replicating each solution {2} times, for a "
                                                 + "total of {3} replications.";
        /// <summary>
        /// Shown instead of the summary whenever any of the three inputs it uses fails validation.
        /// </summary>
        private const String strSummaryError = "The summary cannot be shown while some settings are invalid.";

        /// <summary>
        /// Stays null until Initialize runs.
        /// </summary>
        private ILClassProject Project;

        /// <summary>
        /// These defaults are filled in by Initialize and read only by RestoreDefaultSettings.
        /// </summary>
        private CbcBestWorstBuildOptions enumBWTypeDefault;
        private bool bUseConstraintsDefault;
        private bool bUseRespFilterDefault;
        private bool bTabulateSolutionsDefault;
        /// <summary>
        /// The true initializers last only until Initialize replaces them with the project's
        /// defaults.
        /// </summary>
        private bool bEstimateNoneDefault = true;
        private bool bDisplayRescaledUtilsDefault = true;

        private int ScrollBarWidth
        {
            // Returns zero when no vertical scroll bar is showing, so the centring math is then
            // unaffected.
            get { return this.VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0; }
        }

        private void groupIterations_SizeChanged(object sender, EventArgs e)
        {
            // Centres the panel in its group and clamps the result at zero. With group 600, panel
            // 500 and scroll bar 17, Left = (600 - 500 + 17) / 2 = 58. With group 415 and panel
            // 500 the result is negative, so Left = 0.
            panelIterations.Left = Math.Max((groupSolutions.Width - panelIterations.Width + this.ScrollBarWidth) / 2, 0);
        }

        private void numMinGroups_ValueChanged(object sender, EventArgs e)
        {
            // Value is a double; Convert.ToInt32 rounds it to the nearest integer, with halves
            // going to even, and throws if it falls outside the Int32 range.
            this.Project.MinGroups = Convert.ToInt32(numMinGroups.Value);
        }

        private void numMaxGroups_ValueChanged(object sender, EventArgs e)
        {
            this.Project.MaxGroups = Convert.ToInt32(numMaxGroups.Value);
        }

        private void numNumReplications_ValueChanged(object sender, EventArgs e)
        {
            this.Project.NumReplications = Convert.ToInt32(numNumReplications.Value);
        }

        private void numMaxIterations_ValueChanged(object sender, EventArgs e)
        {
            this.Project.MaxIterations = Convert.ToInt32(numMaxIterations.Value);
        }

        private void numConvergenceLimit_ValueChanged(object sender, EventArgs e)
        {
            // The convergence limit is a double on both sides, so no conversion is needed.
            this.Project.ConvergenceLimit = numConvergenceLimit.Value;
        }

        private void groupData_SizeChanged(object sender, EventArgs e)
        {
            // Uses the same centring formula as groupIterations_SizeChanged, applied to the data
            // coding panel.
            panelBuild.Left = Math.Max((groupData.Width - panelBuild.Width + this.ScrollBarWidth) / 2, 0);
        }

        private void numTaskWeight_ValueChanged(object sender, EventArgs e)
        {
            this.Project.TaskWeight = numTaskWeight.Value;
        }

        private void ckEstimateNone_CheckedChanged(object sender, EventArgs e)
        {
            this.Project.EstimateNone = ckEstimateNone.Checked;
        }

        private void cbBestWorst_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards against the selection changing before Initialize has set Project.
            if (this.Project != null)
            {
                this.Project.BestWorstTaskType = (CbcBestWorstBuildOptions)cbBestWorst.SelectedValue;
            }
        }

        private void groupConstraints_SizeChanged(object sender, EventArgs e)
        {
            panelScaleConstraints.Left = Math.Max((groupConstraints.Width - panelScaleConstraints.Width + this.ScrollBarWidth) / 2, 0);
        }

        private void ckpUseConstraints_CheckedChanged(object sender, EventArgs e)
        {
            this.Project.UseConstraints = ckpUseConstraints.Checked;
            // Keeps the constraint editor usable only while constraints are on.
            viewConstraints.Enabled = ckpUseConstraints.Checked;
        }

        private void ckUseScaleConstraints_CheckedChanged(object sender, EventArgs e)
        {
            this.Project.UseScaleConstraints = ckUseScaleConstraints.Checked;
        }

        private void groupRespFilters_SizeChanged(object sender, EventArgs e)
        {
            // Here the check panel itself is centred, since it holds the filter view.
            ckpRespFilters.Left = Math.Max((groupRespFilters.Width - ckpRespFilters.Width + this.ScrollBarWidth) / 2, 0);
        }

        private void ckUseRespondentFilters_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike ckpUseConstraints_CheckedChanged, this handler updates the view before the
            // project; the two steps do not depend on each other.
            viewRespondentFilters.Enabled = ckpRespFilters.Checked;
            this.Project.UseRespondentFilter = ckpRespFilters.Checked;
        }

        private void groupRespWeights_SizeChanged(object sender, EventArgs e)
        {
            viewRespondentWeights.Left = Math.Max((groupRespWeights.Width - viewRespondentWeights.Width + this.ScrollBarWidth) / 2, 0);
        }

        private void groupOther_SizeChanged(object sender, EventArgs e)
        {
            panelOther.Left = Math.Max((groupOther.Width - panelOther.Width + this.ScrollBarWidth) / 2, 0);
        }

        private void ckDisplayRescaledUtils_CheckedChanged(object sender, EventArgs e)
        {
            this.Project.DisplayRescaledUtils = ckDisplayRescaledUtils.Checked;
        }

        private void ckTabulateSolutions_CheckedChanged(object sender, EventArgs e)
        {
            this.Project.TabulateSolutions = ckTabulateSolutions.Checked;
        }

        private void numRandomSeed_ValueChanged(object sender, EventArgs e)
        {
            this.Project.RandomSeed = Convert.ToInt32(numRandomSeed.Value);
        }

        /// <summary>
        /// Builds the summary from the three on-screen values rather than from the project. With
        /// min 2, max 5 and 3 replications, it runs (5 - 2 + 1) * 3 = 12 replications in total.
        /// </summary>
        private void UpdateSummary(Object sender, EventArgs e)
        {
            // IsValid is checked first so the Convert calls below run only on values the fields
            // accept.
            if (numMinGroups.IsValid() && numMaxGroups.IsValid() && numNumReplications.IsValid())
            {
                int iMin = Convert.ToInt32(numMinGroups.Value);
                int iMax = Convert.ToInt32(numMaxGroups.Value);
                int iRep = Convert.ToInt32(numNumReplications.Value);

                this.lblSummary.Text = string.Format(
                    strSolutionsSummary,
                    iMin, iMax, iRep, (iMax - iMin + 1) * iRep
                );
            }
            else
            {
                this.lblSummary.Text = strSummaryError;
            }
        }

        //
        // Designer
        //

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit dispose, then lets
            // the base class release the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The zero Min, Max, Default and Value settings here are replaced by Initialize for every
        /// NumberSetting. Only the checkbox, combo and seed handlers are wired here; the other
        /// numeric handlers are added in Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            this.numTaskWeight = new NumberSetting();
            this.ckEstimateNone = new CheckBox();
            this.numConvergenceLimit = new NumberSetting();
            this.numNumReplications = new NumberSetting();
            this.numMaxGroups = new NumberSetting();
            this.numMinGroups = new NumberSetting();
            this.lblSummary = new Label();
            this.groupSolutions = new GroupPanel();
            this.panelIterations = new Panel();
            this.numMaxIterations = new NumberSetting();
            this.groupData = new GroupPanel();
            this.panelBuild = new Panel();
            this.lblBestWorst = new Label();
            this.cbBestWorst = new ComboBox();
            this.groupRespFilters = new GroupPanel();
            this.ckpRespFilters = new CheckBoxPanel();
            this.viewRespondentFilters = new RespondentFilterView();
            this.groupConstraints = new GroupPanel();
            this.panelScaleConstraints = new Panel();
            this.ckUseScaleConstraints = new CheckBox();
            this.ckpUseConstraints = new CheckBoxPanel();
            this.viewConstraints = new ConstraintView();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.groupRespWeights = new GroupPanel();
            this.viewRespondentWeights = new RespondentWeightView();
            this.groupOther = new GroupPanel();
            this.panelOther = new Panel();
            this.ckTabulateSolutions = new CheckBox();
            this.ckDisplayRescaledUtils = new CheckBox();
            this.numRandomSeed = new NumberSetting();
            this.groupSolutions.SuspendLayout();
            this.panelIterations.SuspendLayout();
            this.groupData.SuspendLayout();
            this.panelBuild.SuspendLayout();
            this.groupRespFilters.SuspendLayout();
            this.ckpRespFilters.SuspendLayout();
            this.groupConstraints.SuspendLayout();
            this.panelScaleConstraints.SuspendLayout();
            this.ckpUseConstraints.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupRespWeights.SuspendLayout();
            this.groupOther.SuspendLayout();
            this.panelOther.SuspendLayout();
            this.SuspendLayout();
            //
            // numTaskWeight
            //
            this.numTaskWeight.AllowDecimal = true;
            this.numTaskWeight.AllowNegative = false;
            this.numTaskWeight.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.numTaskWeight.Default = 0D;
            this.numTaskWeight.ErrorColor = Color.Red;
            this.numTaskWeight.Location = new Point(6, 6);
            this.numTaskWeight.Max = 0D;
            this.numTaskWeight.Min = 0D;
            this.numTaskWeight.Name = "numTaskWeight";
            this.numTaskWeight.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numTaskWeight.NumberFieldWidth = 75;
            this.numTaskWeight.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numTaskWeight.Size = new Size(453, 20);
            this.numTaskWeight.TabIndex = 0;
            this.numTaskWeight.Text = "Total task weight for constant sum data";
            this.numTaskWeight.TextAlign = ContentAlignment.MiddleRight;
            this.numTaskWeight.TextColor = SystemColors.ControlText;
            this.numTaskWeight.Value = 0D;
            //
            // ckEstimateNone
            //
            this.ckEstimateNone.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.ckEstimateNone.CheckAlign = ContentAlignment.MiddleRight;
            this.ckEstimateNone.Location = new Point(71, 35);
            this.ckEstimateNone.Name = "ckEstimateNone";
            this.ckEstimateNone.Size = new Size(327, 20);
            this.ckEstimateNone.TabIndex = 1;
            this.ckEstimateNone.Text = "Include 'none' parameter if available";
            this.ckEstimateNone.TextAlign = ContentAlignment.MiddleRight;
            this.ckEstimateNone.CheckedChanged += new EventHandler(this.ckEstimateNone_CheckedChanged);
            //
            // numConvergenceLimit
            //
            this.numConvergenceLimit.AllowDecimal = true;
            this.numConvergenceLimit.AllowNegative = false;
            this.numConvergenceLimit.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.numConvergenceLimit.Default = 0D;
            this.numConvergenceLimit.ErrorColor = Color.Red;
            this.numConvergenceLimit.Location = new Point(6, 110);
            this.numConvergenceLimit.Max = 0D;
            this.numConvergenceLimit.Min = 0D;
            this.numConvergenceLimit.Name = "numConvergenceLimit";
            this.numConvergenceLimit.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numConvergenceLimit.NumberFieldWidth = 75;
            this.numConvergenceLimit.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numConvergenceLimit.Size = new Size(453, 20);
            this.numConvergenceLimit.TabIndex = 4;
            this.numConvergenceLimit.Text = "Convergence limit for log likelihood";
            this.numConvergenceLimit.TextAlign = ContentAlignment.MiddleRight;
            this.numConvergenceLimit.TextColor = SystemColors.ControlText;
            this.numConvergenceLimit.Value = 0D;
            //
            // numNumReplications
            //
            this.numNumReplications.AllowDecimal = false;
            this.numNumReplications.AllowNegative = false;
            this.numNumReplications.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.numNumReplications.Default = 0D;
            this.numNumReplications.ErrorColor = Color.Red;
            this.numNumReplications.Location = new Point(6, 58);
            this.numNumReplications.Max = 0D;
            this.numNumReplications.Min = 0D;
            this.numNumReplications.Name = "numNumReplications";
            this.numNumReplications.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numNumReplications.NumberFieldWidth = 75;
            this.numNumReplications.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numNumReplications.Size = new Size(453, 20);
            this.numNumReplications.TabIndex = 2;
            this.numNumReplications.Text = "Number of replications for each solution";
            this.numNumReplications.TextAlign = ContentAlignment.MiddleRight;
            this.numNumReplications.TextColor = SystemColors.ControlText;
            this.numNumReplications.Value = 0D;
            //
            // numMaxGroups
            //
            this.numMaxGroups.AllowDecimal = false;
            this.numMaxGroups.AllowNegative = false;
            this.numMaxGroups.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.numMaxGroups.Default = 0D;
            this.numMaxGroups.ErrorColor = Color.Red;
            this.numMaxGroups.Location = new Point(6, 32);
            this.numMaxGroups.Max = 0D;
            this.numMaxGroups.Min = 0D;
            this.numMaxGroups.Name = "numMaxGroups";
            this.numMaxGroups.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numMaxGroups.NumberFieldWidth = 75;
            this.numMaxGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numMaxGroups.Size = new Size(453, 20);
            this.numMaxGroups.TabIndex = 1;
            this.numMaxGroups.Text = "Maximum number of groups";
            this.numMaxGroups.TextAlign = ContentAlignment.MiddleRight;
            this.numMaxGroups.TextColor = SystemColors.ControlText;
            this.numMaxGroups.Value = 0D;
            //
            // numMinGroups
            //
            this.numMinGroups.AllowDecimal = false;
            this.numMinGroups.AllowNegative = false;
            this.numMinGroups.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.numMinGroups.Default = 0D;
            this.numMinGroups.ErrorColor = Color.Red;
            this.numMinGroups.Location = new Point(6, 6);
            this.numMinGroups.Max = 0D;
            this.numMinGroups.Min = 0D;
            this.numMinGroups.Name = "numMinGroups";
            this.numMinGroups.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numMinGroups.NumberFieldWidth = 75;
            this.numMinGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numMinGroups.Size = new Size(453, 20);
            this.numMinGroups.TabIndex = 0;
            this.numMinGroups.Text = "Minimum number of groups";
            this.numMinGroups.TextAlign = ContentAlignment.MiddleRight;
            this.numMinGroups.TextColor = SystemColors.ControlText;
            this.numMinGroups.Value = 0D;
            //
            // lblSummary
            //
            this.lblSummary.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
            this.lblSummary.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblSummary.ForeColor = Color.Blue;
            this.lblSummary.Location = new Point(6, 133);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new Size(488, 44);
            this.lblSummary.TabIndex = 5;
            this.lblSummary.Text = "Estimation will run xxxxxxx iterations before assuming convergence, and then xxxxxxx iterations while saving each xth iteration, for a total of xxxxxx iterations.";
            //
            // groupSolutions
            //
            this.groupSolutions.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.groupSolutions.BackColor = SystemColors.Window;
            this.groupSolutions.Controls.Add(this.panelIterations);
            this.groupSolutions.Location = new Point(0, 5);
            this.groupSolutions.Margin = new Padding(0, 5, 0, 0);
            this.groupSolutions.Name = "groupSolutions";
            this.groupSolutions.ShowClose = false;
            this.groupSolutions.Size = new Size(415, 200);
            this.groupSolutions.TabIndex = 0;
            this.groupSolutions.TabStop = false;
            this.groupSolutions.Text = "Solutions";
            this.groupSolutions.SizeChanged += new EventHandler(this.groupIterations_SizeChanged);
            //
            // panelIterations
            //
            this.panelIterations.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.panelIterations.Controls.Add(this.numMaxIterations);
            this.panelIterations.Controls.Add(this.numConvergenceLimit);
            this.panelIterations.Controls.Add(this.numMinGroups);
            this.panelIterations.Controls.Add(this.numNumReplications);
            this.panelIterations.Controls.Add(this.numMaxGroups);
            this.panelIterations.Controls.Add(this.lblSummary);
            this.panelIterations.Location = new Point(0, 20);
            this.panelIterations.Margin = new Padding(0);
            this.panelIterations.Name = "panelIterations";
            this.panelIterations.Padding = new Padding(3);
            this.panelIterations.Size = new Size(500, 180);
            this.panelIterations.TabIndex = 0;
            //
            // numMaxIterations
            //
            this.numMaxIterations.AllowDecimal = false;
            this.numMaxIterations.AllowNegative = false;
            this.numMaxIterations.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.numMaxIterations.Default = 0D;
            this.numMaxIterations.ErrorColor = Color.Red;
            this.numMaxIterations.Location = new Point(6, 84);
            this.numMaxIterations.Max = 0D;
            this.numMaxIterations.Min = 0D;
            this.numMaxIterations.Name = "numMaxIterations";
            this.numMaxIterations.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numMaxIterations.NumberFieldWidth = 75;
            this.numMaxIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numMaxIterations.Size = new Size(453, 20);
            this.numMaxIterations.TabIndex = 3;
            this.numMaxIterations.Text = "Maximum number of iterations";
            this.numMaxIterations.TextAlign = ContentAlignment.MiddleRight;
            this.numMaxIterations.TextColor = SystemColors.ControlText;
            this.numMaxIterations.Value = 0D;
            //
            // groupData
            //
            this.groupData.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.groupData.BackColor = SystemColors.Window;
            this.groupData.Controls.Add(this.panelBuild);
            this.groupData.Location = new Point(0, 210);
            this.groupData.Margin = new Padding(0, 5, 0, 0);
            this.groupData.Name = "groupData";
            this.groupData.ShowClose = false;
            this.groupData.Size = new Size(415, 125);
            this.groupData.TabIndex = 1;
            this.groupData.TabStop = false;
            this.groupData.Text = "Data Coding";
            this.groupData.SizeChanged += new EventHandler(this.groupData_SizeChanged);
            //
            // panelBuild
            //
            this.panelBuild.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.panelBuild.Controls.Add(this.lblBestWorst);
            this.panelBuild.Controls.Add(this.cbBestWorst);
            this.panelBuild.Controls.Add(this.numTaskWeight);
            this.panelBuild.Controls.Add(this.ckEstimateNone);
            this.panelBuild.Location = new Point(0, 20);
            this.panelBuild.Margin = new Padding(0);
            this.panelBuild.Name = "panelBuild";
            this.panelBuild.Padding = new Padding(3);
            this.panelBuild.Size = new Size(500, 105);
            this.panelBuild.TabIndex = 0;
            //
            // lblBestWorst
            //
            this.lblBestWorst.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.lblBestWorst.Location = new Point(6, 59);
            this.lblBestWorst.Name = "lblBestWorst";
            this.lblBestWorst.Size = new Size(372, 23);
            this.lblBestWorst.TabIndex = 2;
            this.lblBestWorst.Text = "Tasks to include for best/worst data";
            this.lblBestWorst.TextAlign = ContentAlignment.MiddleRight;
            //
            // cbBestWorst
            //
            this.cbBestWorst.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.cbBestWorst.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbBestWorst.FormattingEnabled = true;
            this.cbBestWorst.Items.AddRange(new object[] {
            "Best & worst tasks",
            "Best tasks only",
            "Worst tasks only"});
            this.cbBestWorst.Location = new Point(384, 61);
            this.cbBestWorst.Name = "cbBestWorst";
            this.cbBestWorst.Size = new Size(110, 21);
            this.cbBestWorst.TabIndex = 3;
            this.cbBestWorst.SelectedIndexChanged += new EventHandler(this.cbBestWorst_SelectedIndexChanged);
            //
            // groupRespFilters
            //
            this.groupRespFilters.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.groupRespFilters.BackColor = SystemColors.Window;
            this.groupRespFilters.Controls.Add(this.ckpRespFilters);
            this.groupRespFilters.Location = new Point(0, 580);
            this.groupRespFilters.Margin = new Padding(0, 5, 0, 0);
            this.groupRespFilters.Name = "groupRespFilters";
            this.groupRespFilters.Size = new Size(415, 200);
            this.groupRespFilters.TabIndex = 3;
            this.groupRespFilters.TabStop = false;
            this.groupRespFilters.Text = "Respondent Filters";
            this.groupRespFilters.SizeChanged += new EventHandler(this.groupRespFilters_SizeChanged);
            //
            // ckpRespFilters
            //
            this.ckpRespFilters.BackColor = SystemColors.Window;
            this.ckpRespFilters.Controls.Add(this.viewRespondentFilters);
            this.ckpRespFilters.IndentedHeader = true;
            this.ckpRespFilters.IndentedHeaderOffset = 135;
            this.ckpRespFilters.Location = new Point(0, 20);
            this.ckpRespFilters.Name = "ckpRespFilters";
            this.ckpRespFilters.ShowClose = false;
            this.ckpRespFilters.Size = new Size(500, 180);
            this.ckpRespFilters.TabIndex = 0;
            this.ckpRespFilters.TabStop = false;
            this.ckpRespFilters.Text = "Use respondent filters";
            this.ckpRespFilters.CheckedChanged += new EventHandler(this.ckUseRespondentFilters_CheckedChanged);
            //
            // viewRespondentFilters
            //
            this.viewRespondentFilters.Dock = DockStyle.Fill;
            this.viewRespondentFilters.Location = new Point(0, 20);
            this.viewRespondentFilters.Name = "viewRespondentFilters";
            this.viewRespondentFilters.ReadOnly = false;
            this.viewRespondentFilters.Size = new Size(500, 160);
            this.viewRespondentFilters.TabIndex = 0;
            //
            // groupConstraints
            //
            this.groupConstraints.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.groupConstraints.BackColor = SystemColors.Window;
            this.groupConstraints.Controls.Add(this.panelScaleConstraints);
            this.groupConstraints.Controls.Add(this.ckpUseConstraints);
            this.groupConstraints.Location = new Point(0, 340);
            this.groupConstraints.Margin = new Padding(0, 5, 0, 0);
            this.groupConstraints.Name = "groupConstraints";
            this.groupConstraints.Size = new Size(415, 235);
            this.groupConstraints.TabIndex = 2;
            this.groupConstraints.TabStop = false;
            this.groupConstraints.Text = "Constraints";
            this.groupConstraints.SizeChanged += new EventHandler(this.groupConstraints_SizeChanged);
            //
            // panelScaleConstraints
            //
            this.panelScaleConstraints.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.panelScaleConstraints.Controls.Add(this.ckUseScaleConstraints);
            this.panelScaleConstraints.Location = new Point(0, 203);
            this.panelScaleConstraints.Margin = new Padding(0);
            this.panelScaleConstraints.Name = "panelScaleConstraints";
            this.panelScaleConstraints.Padding = new Padding(3);
            this.panelScaleConstraints.Size = new Size(449, 30);
            this.panelScaleConstraints.TabIndex = 1;
            //
            // ckUseScaleConstraints
            //
            this.ckUseScaleConstraints.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.ckUseScaleConstraints.CheckAlign = ContentAlignment.MiddleRight;
            this.ckUseScaleConstraints.Location = new Point(20, 6);
            this.ckUseScaleConstraints.Name = "ckUseScaleConstraints";
            this.ckUseScaleConstraints.Size = new Size(340, 20);
            this.ckUseScaleConstraints.TabIndex = 0;
            this.ckUseScaleConstraints.Text = "Constrain groups to a common scale";
            this.ckUseScaleConstraints.TextAlign = ContentAlignment.MiddleRight;
            this.ckUseScaleConstraints.CheckedChanged += new EventHandler(this.ckUseScaleConstraints_CheckedChanged);
            //
            // ckpUseConstraints
            //
            this.ckpUseConstraints.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.ckpUseConstraints.BackColor = SystemColors.Window;
            this.ckpUseConstraints.Controls.Add(this.viewConstraints);
            this.ckpUseConstraints.IndentedHeader = true;
            this.ckpUseConstraints.IndentedHeaderOffset = 135;
            this.ckpUseConstraints.Location = new Point(0, 20);
            this.ckpUseConstraints.Margin = new Padding(0);
            this.ckpUseConstraints.Name = "ckpUseConstraints";
            this.ckpUseConstraints.ShowClose = false;
            this.ckpUseConstraints.Size = new Size(415, 180);
            this.ckpUseConstraints.TabIndex = 0;
            this.ckpUseConstraints.TabStop = false;
            this.ckpUseConstraints.Text = "Use constraints";
            this.ckpUseConstraints.CheckedChanged += new EventHandler(this.ckpUseConstraints_CheckedChanged);
            //
            // viewConstraints
            //
            this.viewConstraints.Dock = DockStyle.Fill;
            this.viewConstraints.Location = new Point(0, 20);
            this.viewConstraints.Name = "viewConstraints";
            this.viewConstraints.Size = new Size(415, 160);
            this.viewConstraints.TabIndex = 0;
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.groupRespWeights, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.groupSolutions, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupOther, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.groupData, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupRespFilters, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupConstraints, 0, 2);
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(415, 1150);
            this.tableLayoutPanel1.TabIndex = 6;
            //
            // groupRespWeights
            //
            this.groupRespWeights.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.groupRespWeights.BackColor = SystemColors.Window;
            this.groupRespWeights.Controls.Add(this.viewRespondentWeights);
            this.groupRespWeights.Location = new Point(0, 785);
            this.groupRespWeights.Margin = new Padding(0, 5, 0, 0);
            this.groupRespWeights.Name = "groupRespWeights";
            this.groupRespWeights.Size = new Size(415, 200);
            this.groupRespWeights.TabIndex = 7;
            this.groupRespWeights.TabStop = false;
            this.groupRespWeights.Text = "Respondent Weights";
            this.groupRespWeights.SizeChanged += new EventHandler(this.groupRespWeights_SizeChanged);
            //
            // viewRespondentWeights
            //
            this.viewRespondentWeights.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.viewRespondentWeights.FormattingEnabled = true;
            this.viewRespondentWeights.IntegralHeight = false;
            this.viewRespondentWeights.Location = new Point(0, 20);
            this.viewRespondentWeights.Name = "viewRespondentWeights";
            this.viewRespondentWeights.NoneText = "Do not weight respondents";
            this.viewRespondentWeights.Size = new Size(500, 180);
            this.viewRespondentWeights.TabIndex = 0;
            //
            // groupOther
            //
            this.groupOther.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.groupOther.BackColor = SystemColors.Window;
            this.groupOther.Controls.Add(this.panelOther);
            this.groupOther.Location = new Point(0, 990);
            this.groupOther.Margin = new Padding(0, 5, 0, 0);
            this.groupOther.Name = "groupOther";
            this.groupOther.Size = new Size(415, 140);
            this.groupOther.TabIndex = 6;
            this.groupOther.TabStop = false;
            this.groupOther.Text = "Miscellaneous";
            this.groupOther.SizeChanged += new EventHandler(this.groupOther_SizeChanged);
            //
            // panelOther
            //
            this.panelOther.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.panelOther.Controls.Add(this.ckTabulateSolutions);
            this.panelOther.Controls.Add(this.ckDisplayRescaledUtils);
            this.panelOther.Controls.Add(this.numRandomSeed);
            this.panelOther.Location = new Point(0, 20);
            this.panelOther.Margin = new Padding(0);
            this.panelOther.Name = "panelOther";
            this.panelOther.Padding = new Padding(3);
            this.panelOther.Size = new Size(500, 120);
            this.panelOther.TabIndex = 0;
            //
            // ckTabulateSolutions
            //
            this.ckTabulateSolutions.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.ckTabulateSolutions.CheckAlign = ContentAlignment.MiddleRight;
            this.ckTabulateSolutions.Location = new Point(71, 32);
            this.ckTabulateSolutions.Name = "ckTabulateSolutions";
            this.ckTabulateSolutions.Size = new Size(327, 20);
            this.ckTabulateSolutions.TabIndex = 2;
            this.ckTabulateSolutions.Text = "Tabulate all pairs of solutions";
            this.ckTabulateSolutions.TextAlign = ContentAlignment.MiddleRight;
            this.ckTabulateSolutions.CheckedChanged += new EventHandler(this.ckTabulateSolutions_CheckedChanged);
            //
            // ckDisplayRescaledUtils
            //
            this.ckDisplayRescaledUtils.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.ckDisplayRescaledUtils.CheckAlign = ContentAlignment.MiddleRight;
            this.ckDisplayRescaledUtils.Location = new Point(71, 6);
            this.ckDisplayRescaledUtils.Name = "ckDisplayRescaledUtils";
            this.ckDisplayRescaledUtils.Size = new Size(327, 20);
            this.ckDisplayRescaledUtils.TabIndex = 1;
            this.ckDisplayRescaledUtils.Text = "Display rescaled utilities and attribute importances";
            this.ckDisplayRescaledUtils.TextAlign = ContentAlignment.MiddleRight;
            this.ckDisplayRescaledUtils.CheckedChanged += new EventHandler(this.ckDisplayRescaledUtils_CheckedChanged);
            //
            // numRandomSeed
            //
            this.numRandomSeed.AllowDecimal = false;
            this.numRandomSeed.AllowNegative = false;
            this.numRandomSeed.Default = 0D;
            this.numRandomSeed.ErrorColor = Color.Red;
            this.numRandomSeed.Location = new Point(6, 58);
            this.numRandomSeed.Max = 0D;
            this.numRandomSeed.Min = 0D;
            this.numRandomSeed.Name = "numRandomSeed";
            this.numRandomSeed.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.numRandomSeed.NumberFieldWidth = 75;
            this.numRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
            this.numRandomSeed.Size = new Size(453, 20);
            this.numRandomSeed.TabIndex = 3;
            this.numRandomSeed.Text = "Starting seed (0 = use random)";
            this.numRandomSeed.TextAlign = ContentAlignment.MiddleRight;
            this.numRandomSeed.TextColor = SystemColors.ControlText;
            this.numRandomSeed.Value = 0D;
            this.numRandomSeed.ValueChanged += new EventHandler(this.numRandomSeed_ValueChanged);
            //
            // EstimationSettingsView
            //
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new Padding(0);
            this.Name = "EstimationSettingsView";
            this.Size = new Size(432, 555);
            this.groupSolutions.ResumeLayout(false);
            this.panelIterations.ResumeLayout(false);
            this.groupData.ResumeLayout(false);
            this.panelBuild.ResumeLayout(false);
            this.groupRespFilters.ResumeLayout(false);
            this.ckpRespFilters.ResumeLayout(false);
            this.groupConstraints.ResumeLayout(false);
            this.panelScaleConstraints.ResumeLayout(false);
            this.ckpUseConstraints.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupRespWeights.ResumeLayout(false);
            this.groupOther.ResumeLayout(false);
            this.panelOther.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Label lblSummary;
        private CheckBox ckEstimateNone;
        /// <summary>
        /// Each NumberSetting holds a double Value, which the handlers convert to Int32 where the
        /// project setting is an integer.
        /// </summary>
        private NumberSetting numMinGroups;
        private NumberSetting numMaxGroups;
        private NumberSetting numNumReplications;
        private NumberSetting numConvergenceLimit;
        private NumberSetting numTaskWeight;
        private GroupPanel groupSolutions;
        private Panel panelIterations;
        private GroupPanel groupData;
        private Panel panelBuild;
        private GroupPanel groupRespFilters;
        private GroupPanel groupConstraints;
        private CheckBoxPanel ckpUseConstraints;
        private ConstraintView viewConstraints;
        private NumberSetting numMaxIterations;
        private Label lblBestWorst;
        private ComboBox cbBestWorst;
        private CheckBoxPanel ckpRespFilters;
        private RespondentFilterView viewRespondentFilters;
        private Panel panelScaleConstraints;
        private CheckBox ckUseScaleConstraints;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupPanel groupRespWeights;
        private RespondentWeightView viewRespondentWeights;
        private GroupPanel groupOther;
        private Panel panelOther;
        private CheckBox ckTabulateSolutions;
        private CheckBox ckDisplayRescaledUtils;
        private NumberSetting numRandomSeed;
    }
}
