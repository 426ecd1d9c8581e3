/*
 * Binds the K-Means settings of an IClusterProject to WinForms controls and writes each edit
 * straight back to the project. Initialize reads every setting's current value, default and
 * allowed range, shows the value, and stores the default and range on the numeric extender (for
 * the checkboxes and the starting strategy, the default goes in private fields instead). Every
 * change handler passes the control's new value to a project setter, ORs the returned flag into
 * _isDirty and raises DirtyChanged. Restore defaults writes the stored defaults back into the
 * controls, so the same handlers carry them to the project. The strategy radio buttons also enable
 * or disable the user start file group.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cluster.Project;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    /// <summary>
    /// A <see cref="UserControl"/> for editing K-Means settings.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class KMeansSettingsView : UserControl
    {
        #region Private Properties

        /// <summary>
        /// The <see cref="IClusterProject"/>
        /// </summary>
        private IClusterProject _project;

        /// <summary>
        /// Indicator of whether the View has changes.
        /// </summary>
        private bool _isDirty;

        /// <summary>
        /// Default Starting strategy
        /// </summary>
        private StartingStrategy _defaultStartingStrategy = StartingStrategy.Mixed;

        /// <summary>
        /// Default include all cases (no outliers) option
        /// </summary>
        private bool _defaultIncludeAllCases = true;

        /// <summary>
        /// Default standardize variables option
        /// </summary>
        private bool _defaultStandardize = true;

        /// <summary>
        /// Default center cases option
        /// </summary>
        private bool _defaultCenter = true;

        #endregion

        #region Designer Fields

        private IContainer components;
        /// <summary>
        /// Enabled only by the two user-defined strategy handlers; the other four strategy handlers
        /// disable it.
        /// </summary>
        private GroupPanel groupBoxUserStartFile;
        private TextBox textBoxUserStartFile;
        /// <summary>
        /// Holds per-TextBox numeric settings indexed by the box. The designer sets starting
        /// ranges, Initialize replaces Default, Min and Max with the project's values, and
        /// SetTextBoxString reads AllowDecimal.
        /// </summary>
        private NumericTextBoxExtender numericTextBoxExtender;
        /// <summary>
        /// Configured only in the designer. It is enabled for the start file box with the ".csv"
        /// extension and disabled for every numeric box.
        /// </summary>
        private FileNameTextBoxExtender fileNameTextBoxExtender;
        private TextBox textBoxMinUserCaseGroups;
        private Button btBrowseUserStart;
        private TextBox textBoxMaxUserCaseGroups;
        private Label lblMinUserCaseGroups;
        private Label lblMaxUserCaseGroups;
        private GroupPanel groupBoxSolutionsSettings;
        /// <summary>
        /// Its handler also sets whether the outlier distance box is enabled, so the two controls
        /// stay paired.
        /// </summary>
        private CheckBox ckIncludeAllCases;
        private Label lblMinGroupSize;
        private TextBox textBoxMinGroupSize;
        private TextBox textBoxNumReplications;
        private Label lblNumberReplications;
        private Label lblOutlierDistance;
        private Label lblMaxGroups;
        private Label lblMinGroups;
        private TextBox textBoxOutlierDistance;
        private TextBox textBoxMaxGroups;
        private TextBox textBoxMinGroups;
        private RadioButton rdUserMeans;
        private RadioButton rdUserGroups;
        private GroupPanel groupBoxStartingPoint;
        private RadioButton rdMixed;
        private RadioButton rdDensity;
        private RadioButton rdHierarchical;
        private RadioButton rdDistance;
        private Label lblRandomSeed;
        private TextBox textBoxRandomSeed;
        private GroupPanel groupBoxData;
        private CheckBox ckCenter;
        private CheckBox ckStandardize;
        private GroupPanel groupBoxDefaults;
        private Button btRestoreDefaults;

        #endregion

        #region Public Properties

        /// <summary>
        /// Raised when the View's changed state is updated.
        /// </summary>
        public event DirtyEventHandler DirtyChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="KMeansSettingsView"/> class.
        /// </summary>
        public KMeansSettingsView()
        {
            // The designer code assigns no TextBox text or Checked state, so no change handler
            // runs here. Those handlers need _project, which Initialize sets.
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the control with the relevant data.
        /// </summary>
        public void Initialize(IClusterProject project)
        {
            // Assigned before any control is touched, because every assignment below can raise a
            // change handler that calls into _project.
            _project = project;

            // These four locals are reused across every integer getter. Each Get call overwrites
            // all of them, so each result is consumed by SetTextBoxExtenderProperties before the
            // next call.
            int iValue = 0;
            int iDefault = 0;
            int iLowValue = 0;
            int iHighValue = 0;

            // The box text is set before the range, so MinGroups_TextChanged runs and hands the
            // project the value it just returned. Whether that setter reports a change decides
            // whether the view is already dirty after Initialize.
            _project.GetMinGroups(ref iValue, ref iDefault, ref iLowValue, ref iHighValue);
            SetTextBoxExtenderProperties(textBoxMinGroups, iValue, iDefault, iLowValue, iHighValue);

            _project.GetMaxGroups(ref iValue, ref iDefault, ref iLowValue, ref iHighValue);
            SetTextBoxExtenderProperties(textBoxMaxGroups, iValue, iDefault, iLowValue, iHighValue);

            _project.GetNumReplications(ref iValue, ref iDefault, ref iLowValue, ref iHighValue);
            SetTextBoxExtenderProperties(textBoxNumReplications, iValue, iDefault, iLowValue, iHighValue);

            _project.GetMinGroupSize(ref iValue, ref iDefault, ref iLowValue, ref iHighValue);
            SetTextBoxExtenderProperties(textBoxMinGroupSize, iValue, iDefault, iLowValue, iHighValue);

            // bValue is shared by the three boolean settings. The default is read by ref straight
            // into its field, so the field initializer only matters if the project leaves it
            // unchanged.
            bool bValue = true;
            _project.GetIncludeAllCases(ref bValue, ref _defaultIncludeAllCases);
            // CheckedChanged fires only if this differs from the current state. The box starts
            // unchecked, so true runs the handler and disables the outlier box, while false leaves
            // it enabled, which matches.
            ckIncludeAllCases.Checked = bValue;

            double dValue = 0.0;
            double dDefault = 0.0;
            double dLowValue = 0.0;
            double dHighValue = 0.0;

            // The outlier distance box is the only one the designer marks AllowDecimal. A whole
            // value such as 3 is shown as "3.0" under a "." separator culture.
            _project.GetOutlierDistance(ref dValue, ref dDefault, ref dLowValue, ref dHighValue);
            SetTextBoxExtenderProperties(textBoxOutlierDistance, dValue, dDefault, dLowValue, dHighValue);

            _project.GetStandardize(ref bValue, ref _defaultStandardize);
            ckStandardize.Checked = bValue;

            _project.GetCenter(ref bValue, ref _defaultCenter);
            ckCenter.Checked = bValue;

            // The project returns the strategy and writes its default into the field by ref.
            // SetStartStrategy checks the matching radio button, and that button's handler writes
            // back to the project and sets the start file group's enabled state.
            StartingStrategy enumStart = _project.GetStartingStrategy(ref _defaultStartingStrategy);
            SetStartStrategy(enumStart);

            // A differing value raises UserStartFile_TextChanged, which writes the same text back
            // to the project.
            textBoxUserStartFile.Text = _project.GetUserStartFile();

            _project.GetMinUserStartGroups(ref iValue, ref iDefault, ref iLowValue, ref iHighValue);
            SetTextBoxExtenderProperties(textBoxMinUserCaseGroups, iValue, iDefault, iLowValue, iHighValue);

            _project.GetMaxUserStartGroups(ref iValue, ref iDefault, ref iLowValue, ref iHighValue);
            SetTextBoxExtenderProperties(textBoxMaxUserCaseGroups, iValue, iDefault, iLowValue, iHighValue);

            // The project's range replaces the designer's 0 to 10000 range for the seed.
            _project.GetRandomSeed(ref iValue, ref iDefault, ref iLowValue, ref iHighValue);
            SetTextBoxExtenderProperties(textBoxRandomSeed, iValue, iDefault, iLowValue, iHighValue);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Restores all KMeans setting values to their defaults
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void RestoreDefaults_Click(object sender, EventArgs e)
        {
            // Only Yes continues; No returns with every control and project value untouched.
            if (MessageBox.Show("Restoring the default settings will replace your current settings.  Do you want to continue?",
                "Restore Defaults", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            { return; }

            // Default here is the project's default stored by Initialize, not the designer's
            // value. Each assignment raises the box's TextChanged handler, so the project is
            // updated one setting at a time and DirtyChanged may be raised many times.
            SetTextBoxString(textBoxMinGroups,        numericTextBoxExtender[textBoxMinGroups].Default);
            SetTextBoxString(textBoxMaxGroups,        numericTextBoxExtender[textBoxMaxGroups].Default);
            SetTextBoxString(textBoxNumReplications,  numericTextBoxExtender[textBoxNumReplications].Default);
            SetTextBoxString(textBoxMinGroupSize,     numericTextBoxExtender[textBoxMinGroupSize].Default);
            // The boolean defaults come from the fields filled by the project in Initialize.
            ckIncludeAllCases.Checked = _defaultIncludeAllCases;
            SetTextBoxString(textBoxOutlierDistance,  numericTextBoxExtender[textBoxOutlierDistance].Default);
            ckStandardize.Checked = _defaultStandardize;
            ckCenter.Checked = _defaultCenter;
            // This goes through the radio buttons, so the strategy handler updates the project and
            // the start file group's enabled state.
            SetStartStrategy(_defaultStartingStrategy);
            SetTextBoxString(textBoxMinUserCaseGroups,  numericTextBoxExtender[textBoxMinUserCaseGroups].Default);
            SetTextBoxString(textBoxMaxUserCaseGroups,  numericTextBoxExtender[textBoxMaxUserCaseGroups].Default);
            SetTextBoxString(textBoxRandomSeed,         numericTextBoxExtender[textBoxRandomSeed].Default);
        }

        /// <summary>
        /// Update the project when the Minimum Groups value changes.
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void MinGroups_TextChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 parses the text with the current culture; empty or non-numeric text
            // throws FormatException here. The |= keeps _isDirty true once any setter returns
            // true, and nothing in this control sets it back to false. DirtyChanged is raised on
            // every call, even when the flag did not change.
            _isDirty |= _project.SetMinGroups(Convert.ToInt32(textBoxMinGroups.Text));
            FireDirtyChanged();
        }

        /// <summary>
        /// Update the project when the Maximum Groups value changes.
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void MaxGroups_TextChanged(object sender, EventArgs e)
        {
            _isDirty |= _project.SetMaxGroups(Convert.ToInt32(textBoxMaxGroups.Text));
            FireDirtyChanged();
        }

        /// <summary>
        ///  Handler for number of replications textbox change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void NumReplications_TextChanged(object sender, EventArgs e)
        {
            _isDirty |= _project.SetNumReplications(Convert.ToInt32(textBoxNumReplications.Text));
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for minimum group size textbox change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void MinGroupSize_TextChanged(object sender, EventArgs e)
        {
            _isDirty |= _project.SetMinGroupSize(Convert.ToInt32(textBoxMinGroupSize.Text));
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for include all cases checkbox change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void IncludeAllCases_CheckedChanged(object sender, EventArgs e)
        {
            // Same dirty pattern as the text handlers, using the checkbox state directly.
            _isDirty |= _project.SetIncludeAllCases(ckIncludeAllCases.Checked);
            FireDirtyChanged();

            // Outliers only apply when some cases can be excluded. For example, checking the box
            // (include all) disables the distance box, and clearing it enables the box again.
            textBoxOutlierDistance.Enabled = !ckIncludeAllCases.Checked;
        }

        /// <summary>
        /// Handler for outlier distance textbox change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void OutlierDistance_TextChanged(object sender, EventArgs e)
        {
            // Parsed with the current culture, which matches the separator SetTextBoxString
            // appends. "3,0" therefore parses as 3 under a comma culture.
            _isDirty |= _project.SetOutlierDistance(Convert.ToDouble(textBoxOutlierDistance.Text));
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for standardization change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void Standardize_CheckedChanged(object sender, EventArgs e)
        {
            _isDirty |= _project.SetStandardize(ckStandardize.Checked);
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for center cases change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void Center_CheckedChanged(object sender, EventArgs e)
        {
            _isDirty |= _project.SetCenter(ckCenter.Checked);
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for distance-based option change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void Distance_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the group disables all its children. The min/max label and box flags set
            // by the user strategy handlers are left as they were and show again once the group is
            // re-enabled.
            groupBoxUserStartFile.Enabled = false;
            _isDirty |= _project.SetStartingStrategy(StartingStrategy.Distance);
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for hierarchical-based option change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void Hierarchical_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxUserStartFile.Enabled = false;
            _isDirty |= _project.SetStartingStrategy(StartingStrategy.Hierarchical);
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for density-based option change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void Density_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxUserStartFile.Enabled = false;
            _isDirty |= _project.SetStartingStrategy(StartingStrategy.Density);
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for mixed option change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void Mixed_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxUserStartFile.Enabled = false;
            _isDirty |= _project.SetStartingStrategy(StartingStrategy.Mixed);
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for user-defined group membership option change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void UserGroups_CheckedChanged(object sender, EventArgs e)
        {
            // With group membership from a file, both the minimum and maximum group counts apply,
            // so all four of those controls are enabled.
            groupBoxUserStartFile.Enabled = true;
            lblMinUserCaseGroups.Enabled = true;
            textBoxMinUserCaseGroups.Enabled = true;
            lblMaxUserCaseGroups.Enabled = true;
            textBoxMaxUserCaseGroups.Enabled = true;
            _isDirty |= _project.SetStartingStrategy(StartingStrategy.UserGroups);
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for user-defined means option change event
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void UserMeans_CheckedChanged(object sender, EventArgs e)
        {
            // With means from a file, only the file name applies, so the min/max group count
            // controls are disabled while the group stays enabled.
            groupBoxUserStartFile.Enabled = true;
            lblMinUserCaseGroups.Enabled = false;
            textBoxMinUserCaseGroups.Enabled = false;
            lblMaxUserCaseGroups.Enabled = false;
            textBoxMaxUserCaseGroups.Enabled = false;
            _isDirty |= _project.SetStartingStrategy(StartingStrategy.UserMeans);
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for user-defined file name textbox change
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void UserStartFile_TextChanged(object sender, EventArgs e)
        {
            // The text goes to the project as typed, with no check here. The designer configures
            // the file name extender for this box with the ".csv" extension.
            _isDirty |= _project.SetUserStartFile(textBoxUserStartFile.Text);
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for the browse user start file button click
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void BrowseUserStart_Click(object sender, EventArgs e)
        {
            // The dialog opens in the project's folder. RestoreDirectory makes it put the
            // process's current directory back after it closes.
            var dialog = new OpenFileDialog
            {
                Filter           = ClusterProjectInfo.DataFileFilter,
                InitialDirectory = _project.GetProjectPath(),
                RestoreDirectory = true
            };

            if(dialog.ShowDialog() == DialogResult.OK)
            {
                // Cancelling leaves the text as it was. Assigning a new name raises
                // UserStartFile_TextChanged, which stores it in the project.
                textBoxUserStartFile.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Handler for minimum groups in user file textbox change
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void MinUserCaseGroups_TextChanged(object sender, EventArgs e)
        {
            // Same parse-and-dirty pattern as MinGroups_TextChanged. This value applies only to
            // the user-defined group membership strategy.
            _isDirty |= _project.SetMinUserStartGroups(Convert.ToInt32(textBoxMinUserCaseGroups.Text));
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for maximum groups in user file textbox change
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void MaxUserCaseGroups_TextChanged(object sender, EventArgs e)
        {
            // Same parse-and-dirty pattern; paired with the minimum above for the user group
            // membership strategy.
            _isDirty |= _project.SetMaxUserStartGroups(Convert.ToInt32(textBoxMaxUserCaseGroups.Text));
            FireDirtyChanged();
        }

        /// <summary>
        /// Handler for random seed textbox change
        /// </summary>
        /// <param name="sender">Parameter ignored</param>
        /// <param name="e">Parameter ignored</param>
        private void RandomSeed_TextChanged(object sender, EventArgs e)
        {
            // Same parse-and-dirty pattern; any FormatException on empty text applies here too.
            _isDirty |= _project.SetRandomSeed(Convert.ToInt32(textBoxRandomSeed.Text));
            FireDirtyChanged();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the text in the text box control
        /// </summary>
        /// <param name="box">The text box</param>
        /// <param name="dValue">The value to place in the control</param>
        private void SetTextBoxString(TextBox box, double dValue)
        {
            // ToString uses the current culture. Integer settings arrive as whole doubles, so 5 is
            // shown as "5".
            box.Text = dValue.ToString();
            // Decimal-enabled boxes always show a separator. For example 3 becomes "3" and then
            // "3.0" (or "3,0"), so Text is assigned twice and the TextChanged handler sends the
            // same number to the project both times.
            if (numericTextBoxExtender[box].AllowDecimal && box.Text.IndexOf(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) == -1)
                box.Text = box.Text + System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "0";
        }

        /// <summary>
        /// Sets all properties for the text box extender
        /// </summary>
        /// <param name="box">The text box</param>
        /// <param name="dValue">The value to place in the box</param>
        /// <param name="dDefault">The default (initial) value</param>
        /// <param name="dMin">The lowest acceptable value</param>
        /// <param name="dMax">The highest acceptable value</param>
        private void SetTextBoxExtenderProperties(TextBox box, double dValue, double dDefault, double dMin, double dMax)
        {
            // The text is written first, while the previous range is still on the extender.
            // Default, Min and Max from the project take effect after the TextChanged handler has
            // run.
            SetTextBoxString(box, dValue);
            // RestoreDefaults_Click reads this back.
            numericTextBoxExtender[box].Default = dDefault;
            numericTextBoxExtender[box].Min = dMin;
            numericTextBoxExtender[box].Max = dMax;
        }

        /// <summary>
        /// Raises the DirtyChanged event with the current changed state
        /// </summary>
        private void FireDirtyChanged()
        {
            // With no subscribers nothing happens. The event carries one of two shared argument
            // values chosen from _isDirty.
            DirtyChanged?.Invoke(this, _isDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Sets the starting strategy for the analysis
        /// </summary>
        /// <param name="enumStart">The starting strategy enumerator.</param>
        private void SetStartStrategy(StartingStrategy enumStart)
        {
            // Checking a button that is already checked raises no CheckedChanged, so the project
            // is not written again in that case.
            switch(enumStart)
            {
                case StartingStrategy.Distance:
                    rdDistance.Checked = true;
                    break;

                case StartingStrategy.Hierarchical:
                    rdHierarchical.Checked = true;
                    break;

                case StartingStrategy.Density:
                    rdDensity.Checked = true;
                    break;

                case StartingStrategy.Mixed:
                    rdMixed.Checked = true;
                    break;

                case StartingStrategy.UserGroups:
                    rdUserGroups.Checked = true;
                    break;

                case StartingStrategy.UserMeans:
                    rdUserMeans.Checked = true;
                    break;

                // A value not listed above leaves every radio button, the start file group and the
                // project as they were.
                default:
                    break;
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is the container passed to both extender constructors, so it is disposed
            // only on the managed path, when disposing is true.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Always runs so the base UserControl disposes its child controls and handle.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.groupBoxUserStartFile = new GroupPanel();
            this.textBoxUserStartFile = new TextBox();
            this.textBoxMinUserCaseGroups = new TextBox();
            this.btBrowseUserStart = new Button();
            this.textBoxMaxUserCaseGroups = new TextBox();
            this.lblMinUserCaseGroups = new Label();
            this.lblMaxUserCaseGroups = new Label();
            this.groupBoxSolutionsSettings = new GroupPanel();
            this.ckIncludeAllCases = new CheckBox();
            this.lblMinGroupSize = new Label();
            this.textBoxMinGroupSize = new TextBox();
            this.textBoxNumReplications = new TextBox();
            this.lblNumberReplications = new Label();
            this.lblOutlierDistance = new Label();
            this.lblMaxGroups = new Label();
            this.lblMinGroups = new Label();
            this.textBoxOutlierDistance = new TextBox();
            this.textBoxMaxGroups = new TextBox();
            this.textBoxMinGroups = new TextBox();
            this.rdUserMeans = new RadioButton();
            this.rdUserGroups = new RadioButton();
            this.groupBoxStartingPoint = new GroupPanel();
            this.rdMixed = new RadioButton();
            this.rdDensity = new RadioButton();
            this.rdHierarchical = new RadioButton();
            this.rdDistance = new RadioButton();
            this.lblRandomSeed = new Label();
            this.textBoxRandomSeed = new TextBox();
            this.groupBoxData = new GroupPanel();
            this.ckCenter = new CheckBox();
            this.ckStandardize = new CheckBox();
            this.groupBoxDefaults = new GroupPanel();
            this.btRestoreDefaults = new Button();
            this.numericTextBoxExtender = new NumericTextBoxExtender(this.components);
            this.fileNameTextBoxExtender = new FileNameTextBoxExtender(this.components);
            this.groupBoxUserStartFile.SuspendLayout();
            this.groupBoxSolutionsSettings.SuspendLayout();
            this.groupBoxStartingPoint.SuspendLayout();
            this.groupBoxData.SuspendLayout();
            this.groupBoxDefaults.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxUserStartFile
            // 
            this.groupBoxUserStartFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.groupBoxUserStartFile.BackColor = SystemColors.Window;
            this.groupBoxUserStartFile.Controls.Add(this.textBoxUserStartFile);
            this.groupBoxUserStartFile.Controls.Add(this.textBoxMinUserCaseGroups);
            this.groupBoxUserStartFile.Controls.Add(this.btBrowseUserStart);
            this.groupBoxUserStartFile.Controls.Add(this.textBoxMaxUserCaseGroups);
            this.groupBoxUserStartFile.Controls.Add(this.lblMinUserCaseGroups);
            this.groupBoxUserStartFile.Controls.Add(this.lblMaxUserCaseGroups);
            this.groupBoxUserStartFile.Location = new Point(6, 173);
            this.groupBoxUserStartFile.Margin = new Padding(0, 5, 0, 0);
            this.groupBoxUserStartFile.Name = "groupBoxUserStartFile";
            this.groupBoxUserStartFile.ShowClose = false;
            this.groupBoxUserStartFile.Size = new Size(338, 100);
            this.groupBoxUserStartFile.TabIndex = 6;
            this.groupBoxUserStartFile.TabStop = false;
            this.groupBoxUserStartFile.Text = "User-defined start file";
            // 
            // textBoxUserStartFile
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxUserStartFile, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxUserStartFile, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxUserStartFile, 0D);
            this.numericTextBoxExtender.SetEnabled(this.textBoxUserStartFile, false);
            this.fileNameTextBoxExtender.SetEnabled(this.textBoxUserStartFile, true);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxUserStartFile, Color.Red);
            this.fileNameTextBoxExtender.SetErrorColor(this.textBoxUserStartFile, Color.Red);
            this.fileNameTextBoxExtender.SetExtensions(this.textBoxUserStartFile, ".csv");
            this.textBoxUserStartFile.Location = new Point(6, 18);
            this.numericTextBoxExtender.SetMax(this.textBoxUserStartFile, double.MaxValue);
            this.numericTextBoxExtender.SetMin(this.textBoxUserStartFile, double.MinValue);
            this.textBoxUserStartFile.Name = "textBoxUserStartFile";
            this.textBoxUserStartFile.Size = new Size(291, 20);
            this.textBoxUserStartFile.TabIndex = 0;
            this.textBoxUserStartFile.TextChanged += new EventHandler(this.UserStartFile_TextChanged);
            // 
            // textBoxMinUserCaseGroups
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxMinUserCaseGroups, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxMinUserCaseGroups, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxMinUserCaseGroups, 2D);
            this.numericTextBoxExtender.SetEnabled(this.textBoxMinUserCaseGroups, true);
            this.fileNameTextBoxExtender.SetEnabled(this.textBoxMinUserCaseGroups, false);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxMinUserCaseGroups, Color.Red);
            this.fileNameTextBoxExtender.SetErrorColor(this.textBoxMinUserCaseGroups, Color.Red);
            this.fileNameTextBoxExtender.SetExtensions(this.textBoxMinUserCaseGroups, "");
            this.textBoxMinUserCaseGroups.Location = new Point(260, 46);
            this.numericTextBoxExtender.SetMax(this.textBoxMinUserCaseGroups, 25D);
            this.numericTextBoxExtender.SetMin(this.textBoxMinUserCaseGroups, 2D);
            this.textBoxMinUserCaseGroups.Name = "textBoxMinUserCaseGroups";
            this.textBoxMinUserCaseGroups.Size = new Size(72, 20);
            this.textBoxMinUserCaseGroups.TabIndex = 3;
            this.textBoxMinUserCaseGroups.TextAlign = HorizontalAlignment.Right;
            this.textBoxMinUserCaseGroups.TextChanged += new EventHandler(this.MinUserCaseGroups_TextChanged);
            // 
            // btBrowseUserStart
            // 
            this.btBrowseUserStart.Location = new Point(303, 18);
            this.btBrowseUserStart.Name = "btBrowseUserStart";
            this.btBrowseUserStart.Size = new Size(29, 20);
            this.btBrowseUserStart.TabIndex = 1;
            this.btBrowseUserStart.Text = "...";
            this.btBrowseUserStart.UseVisualStyleBackColor = true;
            this.btBrowseUserStart.Click += new EventHandler(this.BrowseUserStart_Click);
            // 
            // textBoxMaxUserCaseGroups
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxMaxUserCaseGroups, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxMaxUserCaseGroups, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxMaxUserCaseGroups, 5D);
            this.numericTextBoxExtender.SetEnabled(this.textBoxMaxUserCaseGroups, true);
            this.fileNameTextBoxExtender.SetEnabled(this.textBoxMaxUserCaseGroups, false);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxMaxUserCaseGroups, Color.Red);
            this.fileNameTextBoxExtender.SetErrorColor(this.textBoxMaxUserCaseGroups, Color.Red);
            this.fileNameTextBoxExtender.SetExtensions(this.textBoxMaxUserCaseGroups, "");
            this.textBoxMaxUserCaseGroups.Location = new Point(260, 70);
            this.numericTextBoxExtender.SetMax(this.textBoxMaxUserCaseGroups, 25D);
            this.numericTextBoxExtender.SetMin(this.textBoxMaxUserCaseGroups, 2D);
            this.textBoxMaxUserCaseGroups.Name = "textBoxMaxUserCaseGroups";
            this.textBoxMaxUserCaseGroups.Size = new Size(72, 20);
            this.textBoxMaxUserCaseGroups.TabIndex = 5;
            this.textBoxMaxUserCaseGroups.TextAlign = HorizontalAlignment.Right;
            this.textBoxMaxUserCaseGroups.TextChanged += new EventHandler(this.MaxUserCaseGroups_TextChanged);
            // 
            // lblMinUserCaseGroups
            // 
            this.lblMinUserCaseGroups.Location = new Point(33, 46);
            this.lblMinUserCaseGroups.Name = "lblMinUserCaseGroups";
            this.lblMinUserCaseGroups.Size = new Size(219, 20);
            this.lblMinUserCaseGroups.TabIndex = 2;
            this.lblMinUserCaseGroups.Text = "Minimum number of groups in this file";
            this.lblMinUserCaseGroups.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMaxUserCaseGroups
            // 
            this.lblMaxUserCaseGroups.Location = new Point(33, 70);
            this.lblMaxUserCaseGroups.Name = "lblMaxUserCaseGroups";
            this.lblMaxUserCaseGroups.Size = new Size(219, 20);
            this.lblMaxUserCaseGroups.TabIndex = 4;
            this.lblMaxUserCaseGroups.Text = "Maximum number of groups in this file";
            this.lblMaxUserCaseGroups.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupBoxSolutionsSettings
            // 
            this.groupBoxSolutionsSettings.BackColor = SystemColors.Window;
            this.groupBoxSolutionsSettings.Controls.Add(this.ckIncludeAllCases);
            this.groupBoxSolutionsSettings.Controls.Add(this.lblMinGroupSize);
            this.groupBoxSolutionsSettings.Controls.Add(this.textBoxMinGroupSize);
            this.groupBoxSolutionsSettings.Controls.Add(this.textBoxNumReplications);
            this.groupBoxSolutionsSettings.Controls.Add(this.lblNumberReplications);
            this.groupBoxSolutionsSettings.Controls.Add(this.lblOutlierDistance);
            this.groupBoxSolutionsSettings.Controls.Add(this.lblMaxGroups);
            this.groupBoxSolutionsSettings.Controls.Add(this.lblMinGroups);
            this.groupBoxSolutionsSettings.Controls.Add(this.textBoxOutlierDistance);
            this.groupBoxSolutionsSettings.Controls.Add(this.textBoxMaxGroups);
            this.groupBoxSolutionsSettings.Controls.Add(this.textBoxMinGroups);
            this.groupBoxSolutionsSettings.Location = new Point(0, 0);
            this.groupBoxSolutionsSettings.Margin = new Padding(0, 5, 0, 0);
            this.groupBoxSolutionsSettings.Name = "groupBoxSolutionsSettings";
            this.groupBoxSolutionsSettings.ShowClose = false;
            this.groupBoxSolutionsSettings.Size = new Size(350, 193);
            this.groupBoxSolutionsSettings.TabIndex = 0;
            this.groupBoxSolutionsSettings.TabStop = false;
            this.groupBoxSolutionsSettings.Text = "General";
            // 
            // ckIncludeAllCases
            // 
            this.ckIncludeAllCases.CheckAlign = ContentAlignment.MiddleRight;
            this.ckIncludeAllCases.Location = new Point(72, 142);
            this.ckIncludeAllCases.Name = "ckIncludeAllCases";
            this.ckIncludeAllCases.Size = new Size(214, 19);
            this.ckIncludeAllCases.TabIndex = 8;
            this.ckIncludeAllCases.Text = "Include all cases (no outliers)";
            this.ckIncludeAllCases.TextAlign = ContentAlignment.MiddleRight;
            this.ckIncludeAllCases.UseVisualStyleBackColor = true;
            this.ckIncludeAllCases.CheckedChanged += new EventHandler(this.IncludeAllCases_CheckedChanged);
            // 
            // lblMinGroupSize
            // 
            this.lblMinGroupSize.Location = new Point(8, 107);
            this.lblMinGroupSize.Name = "lblMinGroupSize";
            this.lblMinGroupSize.Size = new Size(256, 20);
            this.lblMinGroupSize.TabIndex = 6;
            this.lblMinGroupSize.Text = "Minimum group size";
            this.lblMinGroupSize.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxMinGroupSize
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxMinGroupSize, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxMinGroupSize, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxMinGroupSize, 1D);
            this.numericTextBoxExtender.SetEnabled(this.textBoxMinGroupSize, true);
            this.fileNameTextBoxExtender.SetEnabled(this.textBoxMinGroupSize, false);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxMinGroupSize, Color.Red);
            this.fileNameTextBoxExtender.SetErrorColor(this.textBoxMinGroupSize, Color.Red);
            this.fileNameTextBoxExtender.SetExtensions(this.textBoxMinGroupSize, "");
            this.textBoxMinGroupSize.Location = new Point(272, 107);
            this.numericTextBoxExtender.SetMax(this.textBoxMinGroupSize, 1000000D);
            this.numericTextBoxExtender.SetMin(this.textBoxMinGroupSize, 1D);
            this.textBoxMinGroupSize.Name = "textBoxMinGroupSize";
            this.textBoxMinGroupSize.Size = new Size(72, 20);
            this.textBoxMinGroupSize.TabIndex = 7;
            this.textBoxMinGroupSize.TextAlign = HorizontalAlignment.Right;
            this.textBoxMinGroupSize.TextChanged += new EventHandler(this.MinGroupSize_TextChanged);
            // 
            // textBoxNumReplications
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxNumReplications, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxNumReplications, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxNumReplications, 1D);
            this.numericTextBoxExtender.SetEnabled(this.textBoxNumReplications, true);
            this.fileNameTextBoxExtender.SetEnabled(this.textBoxNumReplications, false);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxNumReplications, Color.Red);
            this.fileNameTextBoxExtender.SetErrorColor(this.textBoxNumReplications, Color.Red);
            this.fileNameTextBoxExtender.SetExtensions(this.textBoxNumReplications, "");
            this.textBoxNumReplications.Location = new Point(272, 68);
            this.numericTextBoxExtender.SetMax(this.textBoxNumReplications, 1000D);
            this.numericTextBoxExtender.SetMin(this.textBoxNumReplications, 1D);
            this.textBoxNumReplications.Name = "textBoxNumReplications";
            this.textBoxNumReplications.Size = new Size(72, 20);
            this.textBoxNumReplications.TabIndex = 5;
            this.textBoxNumReplications.TextAlign = HorizontalAlignment.Right;
            this.textBoxNumReplications.TextChanged += new EventHandler(this.NumReplications_TextChanged);
            // 
            // lblNumberReplications
            // 
            this.lblNumberReplications.Location = new Point(8, 68);
            this.lblNumberReplications.Name = "lblNumberReplications";
            this.lblNumberReplications.Size = new Size(256, 20);
            this.lblNumberReplications.TabIndex = 4;
            this.lblNumberReplications.Text = "Number of replications for each solution";
            this.lblNumberReplications.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblOutlierDistance
            // 
            this.lblOutlierDistance.Location = new Point(8, 164);
            this.lblOutlierDistance.Name = "lblOutlierDistance";
            this.lblOutlierDistance.Size = new Size(256, 20);
            this.lblOutlierDistance.TabIndex = 9;
            this.lblOutlierDistance.Text = "Outlier distance";
            this.lblOutlierDistance.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMaxGroups
            // 
            this.lblMaxGroups.Location = new Point(8, 44);
            this.lblMaxGroups.Name = "lblMaxGroups";
            this.lblMaxGroups.Size = new Size(256, 20);
            this.lblMaxGroups.TabIndex = 2;
            this.lblMaxGroups.Text = "Maximum number of groups";
            this.lblMaxGroups.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMinGroups
            // 
            this.lblMinGroups.Location = new Point(8, 20);
            this.lblMinGroups.Name = "lblMinGroups";
            this.lblMinGroups.Size = new Size(256, 20);
            this.lblMinGroups.TabIndex = 0;
            this.lblMinGroups.Text = "Minimum number of groups";
            this.lblMinGroups.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxOutlierDistance
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxOutlierDistance, true);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxOutlierDistance, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxOutlierDistance, 3D);
            this.numericTextBoxExtender.SetEnabled(this.textBoxOutlierDistance, true);
            this.fileNameTextBoxExtender.SetEnabled(this.textBoxOutlierDistance, false);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxOutlierDistance, Color.Red);
            this.fileNameTextBoxExtender.SetErrorColor(this.textBoxOutlierDistance, Color.Red);
            this.fileNameTextBoxExtender.SetExtensions(this.textBoxOutlierDistance, "");
            this.textBoxOutlierDistance.Location = new Point(272, 164);
            this.numericTextBoxExtender.SetMax(this.textBoxOutlierDistance, 10D);
            this.numericTextBoxExtender.SetMin(this.textBoxOutlierDistance, 0D);
            this.textBoxOutlierDistance.Name = "textBoxOutlierDistance";
            this.textBoxOutlierDistance.Size = new Size(72, 20);
            this.textBoxOutlierDistance.TabIndex = 10;
            this.textBoxOutlierDistance.TextAlign = HorizontalAlignment.Right;
            this.textBoxOutlierDistance.TextChanged += new EventHandler(this.OutlierDistance_TextChanged);
            // 
            // textBoxMaxGroups
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxMaxGroups, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxMaxGroups, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxMaxGroups, 2D);
            this.numericTextBoxExtender.SetEnabled(this.textBoxMaxGroups, true);
            this.fileNameTextBoxExtender.SetEnabled(this.textBoxMaxGroups, false);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxMaxGroups, Color.Red);
            this.fileNameTextBoxExtender.SetErrorColor(this.textBoxMaxGroups, Color.Red);
            this.fileNameTextBoxExtender.SetExtensions(this.textBoxMaxGroups, "");
            this.textBoxMaxGroups.Location = new Point(272, 44);
            this.numericTextBoxExtender.SetMax(this.textBoxMaxGroups, 30D);
            this.numericTextBoxExtender.SetMin(this.textBoxMaxGroups, 1D);
            this.textBoxMaxGroups.Name = "textBoxMaxGroups";
            this.textBoxMaxGroups.Size = new Size(72, 20);
            this.textBoxMaxGroups.TabIndex = 3;
            this.textBoxMaxGroups.TextAlign = HorizontalAlignment.Right;
            this.textBoxMaxGroups.TextChanged += new EventHandler(this.MaxGroups_TextChanged);
            // 
            // textBoxMinGroups
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxMinGroups, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxMinGroups, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxMinGroups, 2D);
            this.numericTextBoxExtender.SetEnabled(this.textBoxMinGroups, true);
            this.fileNameTextBoxExtender.SetEnabled(this.textBoxMinGroups, false);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxMinGroups, Color.Red);
            this.fileNameTextBoxExtender.SetErrorColor(this.textBoxMinGroups, Color.Red);
            this.fileNameTextBoxExtender.SetExtensions(this.textBoxMinGroups, "");
            this.textBoxMinGroups.Location = new Point(272, 20);
            this.numericTextBoxExtender.SetMax(this.textBoxMinGroups, 30D);
            this.numericTextBoxExtender.SetMin(this.textBoxMinGroups, 1D);
            this.textBoxMinGroups.Name = "textBoxMinGroups";
            this.textBoxMinGroups.Size = new Size(72, 20);
            this.textBoxMinGroups.TabIndex = 1;
            this.textBoxMinGroups.TextAlign = HorizontalAlignment.Right;
            this.textBoxMinGroups.TextChanged += new EventHandler(this.MinGroups_TextChanged);
            // 
            // rdUserMeans
            // 
            this.rdUserMeans.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rdUserMeans.AutoSize = true;
            this.rdUserMeans.CheckAlign = ContentAlignment.MiddleRight;
            this.rdUserMeans.Location = new Point(145, 132);
            this.rdUserMeans.Name = "rdUserMeans";
            this.rdUserMeans.Size = new Size(119, 17);
            this.rdUserMeans.TabIndex = 5;
            this.rdUserMeans.TabStop = true;
            this.rdUserMeans.Text = "User-defined means";
            this.rdUserMeans.TextAlign = ContentAlignment.MiddleRight;
            this.rdUserMeans.UseVisualStyleBackColor = true;
            this.rdUserMeans.CheckedChanged += new EventHandler(this.UserMeans_CheckedChanged);
            // 
            // rdUserGroups
            // 
            this.rdUserGroups.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rdUserGroups.AutoSize = true;
            this.rdUserGroups.CheckAlign = ContentAlignment.MiddleRight;
            this.rdUserGroups.Location = new Point(90, 111);
            this.rdUserGroups.Name = "rdUserGroups";
            this.rdUserGroups.Size = new Size(174, 17);
            this.rdUserGroups.TabIndex = 4;
            this.rdUserGroups.TabStop = true;
            this.rdUserGroups.Text = "User-defined group membership";
            this.rdUserGroups.TextAlign = ContentAlignment.MiddleRight;
            this.rdUserGroups.UseVisualStyleBackColor = true;
            this.rdUserGroups.CheckedChanged += new EventHandler(this.UserGroups_CheckedChanged);
            // 
            // groupBoxStartingPoint
            // 
            this.groupBoxStartingPoint.BackColor = SystemColors.Window;
            this.groupBoxStartingPoint.Controls.Add(this.groupBoxUserStartFile);
            this.groupBoxStartingPoint.Controls.Add(this.rdUserMeans);
            this.groupBoxStartingPoint.Controls.Add(this.rdUserGroups);
            this.groupBoxStartingPoint.Controls.Add(this.rdMixed);
            this.groupBoxStartingPoint.Controls.Add(this.rdDensity);
            this.groupBoxStartingPoint.Controls.Add(this.rdHierarchical);
            this.groupBoxStartingPoint.Controls.Add(this.rdDistance);
            this.groupBoxStartingPoint.Controls.Add(this.lblRandomSeed);
            this.groupBoxStartingPoint.Controls.Add(this.textBoxRandomSeed);
            this.groupBoxStartingPoint.Location = new Point(355, 0);
            this.groupBoxStartingPoint.Margin = new Padding(0, 5, 0, 0);
            this.groupBoxStartingPoint.Name = "groupBoxStartingPoint";
            this.groupBoxStartingPoint.ShowClose = false;
            this.groupBoxStartingPoint.Size = new Size(350, 320);
            this.groupBoxStartingPoint.TabIndex = 2;
            this.groupBoxStartingPoint.TabStop = false;
            this.groupBoxStartingPoint.Text = "Starting Point";
            // 
            // rdMixed
            // 
            this.rdMixed.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rdMixed.AutoSize = true;
            this.rdMixed.CheckAlign = ContentAlignment.MiddleRight;
            this.rdMixed.Location = new Point(57, 89);
            this.rdMixed.Name = "rdMixed";
            this.rdMixed.Size = new Size(207, 17);
            this.rdMixed.TabIndex = 3;
            this.rdMixed.TabStop = true;
            this.rdMixed.Text = "Mixed (Distance, Hierarchical, Density)";
            this.rdMixed.TextAlign = ContentAlignment.MiddleRight;
            this.rdMixed.UseVisualStyleBackColor = true;
            this.rdMixed.CheckedChanged += new EventHandler(this.Mixed_CheckedChanged);
            // 
            // rdDensity
            // 
            this.rdDensity.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rdDensity.AutoSize = true;
            this.rdDensity.CheckAlign = ContentAlignment.MiddleRight;
            this.rdDensity.Location = new Point(172, 68);
            this.rdDensity.Name = "rdDensity";
            this.rdDensity.Size = new Size(92, 17);
            this.rdDensity.TabIndex = 2;
            this.rdDensity.TabStop = true;
            this.rdDensity.Text = "Density-based";
            this.rdDensity.TextAlign = ContentAlignment.MiddleRight;
            this.rdDensity.UseVisualStyleBackColor = true;
            this.rdDensity.CheckedChanged += new EventHandler(this.Density_CheckedChanged);
            // 
            // rdHierarchical
            // 
            this.rdHierarchical.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rdHierarchical.AutoSize = true;
            this.rdHierarchical.CheckAlign = ContentAlignment.MiddleRight;
            this.rdHierarchical.Location = new Point(151, 47);
            this.rdHierarchical.Name = "rdHierarchical";
            this.rdHierarchical.Size = new Size(113, 17);
            this.rdHierarchical.TabIndex = 1;
            this.rdHierarchical.TabStop = true;
            this.rdHierarchical.Text = "Hierarchical-based";
            this.rdHierarchical.TextAlign = ContentAlignment.MiddleRight;
            this.rdHierarchical.UseVisualStyleBackColor = true;
            this.rdHierarchical.CheckedChanged += new EventHandler(this.Hierarchical_CheckedChanged);
            // 
            // rdDistance
            // 
            this.rdDistance.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.rdDistance.AutoSize = true;
            this.rdDistance.CheckAlign = ContentAlignment.MiddleRight;
            this.rdDistance.Location = new Point(165, 26);
            this.rdDistance.Name = "rdDistance";
            this.rdDistance.Size = new Size(99, 17);
            this.rdDistance.TabIndex = 0;
            this.rdDistance.TabStop = true;
            this.rdDistance.Text = "Distance-based";
            this.rdDistance.TextAlign = ContentAlignment.MiddleRight;
            this.rdDistance.UseVisualStyleBackColor = true;
            this.rdDistance.CheckedChanged += new EventHandler(this.Distance_CheckedChanged);
            // 
            // lblRandomSeed
            // 
            this.lblRandomSeed.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblRandomSeed.Location = new Point(2, 294);
            this.lblRandomSeed.Name = "lblRandomSeed";
            this.lblRandomSeed.Size = new Size(256, 20);
            this.lblRandomSeed.TabIndex = 7;
            this.lblRandomSeed.Text = "Random starting seed";
            this.lblRandomSeed.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxRandomSeed
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxRandomSeed, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxRandomSeed, false);
            this.textBoxRandomSeed.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.numericTextBoxExtender.SetDefault(this.textBoxRandomSeed, 0D);
            this.numericTextBoxExtender.SetEnabled(this.textBoxRandomSeed, true);
            this.fileNameTextBoxExtender.SetEnabled(this.textBoxRandomSeed, false);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxRandomSeed, Color.Red);
            this.fileNameTextBoxExtender.SetErrorColor(this.textBoxRandomSeed, Color.Red);
            this.fileNameTextBoxExtender.SetExtensions(this.textBoxRandomSeed, "");
            this.textBoxRandomSeed.Location = new Point(266, 294);
            this.numericTextBoxExtender.SetMax(this.textBoxRandomSeed, 10000D);
            this.numericTextBoxExtender.SetMin(this.textBoxRandomSeed, 0D);
            this.textBoxRandomSeed.Name = "textBoxRandomSeed";
            this.textBoxRandomSeed.Size = new Size(72, 20);
            this.textBoxRandomSeed.TabIndex = 8;
            this.textBoxRandomSeed.TextAlign = HorizontalAlignment.Right;
            this.textBoxRandomSeed.TextChanged += new EventHandler(this.RandomSeed_TextChanged);
            // 
            // groupBoxData
            // 
            this.groupBoxData.BackColor = SystemColors.Window;
            this.groupBoxData.Controls.Add(this.ckCenter);
            this.groupBoxData.Controls.Add(this.ckStandardize);
            this.groupBoxData.Location = new Point(0, 198);
            this.groupBoxData.Margin = new Padding(0, 5, 0, 0);
            this.groupBoxData.Name = "groupBoxData";
            this.groupBoxData.ShowClose = false;
            this.groupBoxData.Size = new Size(350, 69);
            this.groupBoxData.TabIndex = 1;
            this.groupBoxData.TabStop = false;
            this.groupBoxData.Text = "Data";
            // 
            // ckCenter
            // 
            this.ckCenter.CheckAlign = ContentAlignment.MiddleRight;
            this.ckCenter.Location = new Point(72, 45);
            this.ckCenter.Name = "ckCenter";
            this.ckCenter.Size = new Size(214, 19);
            this.ckCenter.TabIndex = 1;
            this.ckCenter.Text = "Center cases";
            this.ckCenter.TextAlign = ContentAlignment.MiddleRight;
            this.ckCenter.UseVisualStyleBackColor = true;
            this.ckCenter.CheckedChanged += new EventHandler(this.Center_CheckedChanged);
            // 
            // ckStandardize
            // 
            this.ckStandardize.CheckAlign = ContentAlignment.MiddleRight;
            this.ckStandardize.Location = new Point(72, 23);
            this.ckStandardize.Name = "ckStandardize";
            this.ckStandardize.Size = new Size(214, 19);
            this.ckStandardize.TabIndex = 0;
            this.ckStandardize.Text = "Standardize variables";
            this.ckStandardize.TextAlign = ContentAlignment.MiddleRight;
            this.ckStandardize.UseVisualStyleBackColor = true;
            this.ckStandardize.CheckedChanged += new EventHandler(this.Standardize_CheckedChanged);
            // 
            // groupBoxDefaults
            // 
            this.groupBoxDefaults.BackColor = SystemColors.Window;
            this.groupBoxDefaults.Controls.Add(this.btRestoreDefaults);
            this.groupBoxDefaults.Location = new Point(0, 272);
            this.groupBoxDefaults.Margin = new Padding(0, 5, 0, 0);
            this.groupBoxDefaults.Name = "groupBoxDefaults";
            this.groupBoxDefaults.ShowClose = false;
            this.groupBoxDefaults.Size = new Size(350, 48);
            this.groupBoxDefaults.TabIndex = 3;
            this.groupBoxDefaults.TabStop = false;
            this.groupBoxDefaults.Text = "Restore Defaults";
            // 
            // btRestoreDefaults
            // 
            this.btRestoreDefaults.Location = new Point(8, 23);
            this.btRestoreDefaults.Name = "btRestoreDefaults";
            this.btRestoreDefaults.Size = new Size(336, 23);
            this.btRestoreDefaults.TabIndex = 0;
            this.btRestoreDefaults.Text = "Restore defaults";
            this.btRestoreDefaults.UseVisualStyleBackColor = true;
            this.btRestoreDefaults.Click += new EventHandler(this.RestoreDefaults_Click);
            // 
            // KMeansSettingsView
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBoxSolutionsSettings);
            this.Controls.Add(this.groupBoxStartingPoint);
            this.Controls.Add(this.groupBoxData);
            this.Controls.Add(this.groupBoxDefaults);
            this.Margin = new Padding(0);
            this.Name = "KMeansSettingsView";
            this.Size = new Size(705, 320);
            this.groupBoxUserStartFile.ResumeLayout(false);
            this.groupBoxUserStartFile.PerformLayout();
            this.groupBoxSolutionsSettings.ResumeLayout(false);
            this.groupBoxSolutionsSettings.PerformLayout();
            this.groupBoxStartingPoint.ResumeLayout(false);
            this.groupBoxStartingPoint.PerformLayout();
            this.groupBoxData.ResumeLayout(false);
            this.groupBoxDefaults.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
