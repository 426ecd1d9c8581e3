/*
 * Binds a model's prior settings to editors: two numeric fields for degrees of freedom and
 * variance, a collapsible panel that switches on and edits a custom prior covariance matrix, and
 * an alpha matrix view. The number and checkbox edits are written straight into the
 * IHBProjectSettings given to Initialize, but only once _settings is set. Initialize delays that
 * until every editor shows the new values. The two group panels grow and shrink with their
 * collapsible children so the scrolling area follows them, and the Closed properties let a caller
 * keep which sections are collapsed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Analysis.HbReg.Engine;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.HbReg.Project;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;

namespace BRASATEC.Desktop.WinForms.HbReg.Project
{
    /// <summary>
    /// A model's prior settings: degrees of freedom and variance or a custom prior covariance
    /// matrix, and the alpha matrix with covariates from the demographics.
    /// </summary>
    public class AdvancedSettingsView : UserControl
    {
        private readonly NumberSetting _priorDf = new NumberSetting { Text = "Prior degrees of freedom", AllowDecimal = false, AllowNegative = false, Location = new Point(6, 6) };
        private readonly NumberSetting _priorVariance = new NumberSetting { Text = "Prior variance", AllowNegative = false, Location = new Point(6, 32) };
        private readonly CheckBoxPanel _customPriorCov = new CheckBoxPanel { Text = "Use a custom prior covariance matrix", IndentedHeader = true, Dock = DockStyle.Top, Height = 320 };
        private readonly PriorCovarianceMatrixView _priorCov = new PriorCovarianceMatrixView { Dock = DockStyle.Fill, IsSymmetric = true, VariableText = "Parameters" };
        /// <summary>
        /// The height is the numbers panel (60) plus the checkbox panel (320) plus 20.
        /// </summary>
        private readonly GroupPanel _covGroup = new GroupPanel { Text = "Covariance Matrix", Dock = DockStyle.Top, Height = 20 + 60 + 320 };
        private readonly GroupPanel _alphaGroup = new GroupPanel { Text = "Alpha Matrix", Dock = DockStyle.Top, Height = 20 + 850 };
        private readonly AlphaMatrixView _alpha = new AlphaMatrixView { Dock = DockStyle.Fill };
        private IHBProjectSettings _settings;
        private ICovariateInfoProvider _covariates;

        public AdvancedSettingsView()
        {
            foreach (var number in new[] { _priorDf, _priorVariance })
            {
                number.Size = new Size(388, 20);
                number.NumberFieldWidth = 80;
                number.TextAlign = ContentAlignment.MiddleRight;
            }
            var numbers = new Panel { Dock = DockStyle.Top, Height = 60 };
            numbers.Controls.AddRange(new Control[] { _priorDf, _priorVariance });
            _customPriorCov.Controls.Add(_priorCov);
            _covGroup.Controls.Add(_customPriorCov);
            _covGroup.Controls.Add(numbers);
            _alphaGroup.Controls.Add(_alpha);
            // Both groups dock to the top. The covariance group, added later, is docked first and
            // so sits above the alpha group, just as the numbers panel sits above the covariance
            // panel inside it.
            Controls.Add(_alphaGroup);
            Controls.Add(_covGroup);
            AutoScroll = true;

            // Writes only after Initialize, and only values the setting accepts, so an
            // out-of-range or partly typed number is not stored.
            _priorDf.ValueChanged += (s, e) => { if (_settings != null && _priorDf.IsValid()) { _settings.PriorDegreesOfFreedom = Convert.ToInt32(_priorDf.Value); } };
            _priorVariance.ValueChanged += (s, e) => { if (_settings != null && _priorVariance.IsValid()) { _settings.PriorVariance = _priorVariance.Value; } };
            _customPriorCov.CheckedChanged += CustomPriorCov_CheckedChanged;
            // The change is a signed delta, so a panel that collapses by 300 pixels shrinks its
            // group by 300 as well.
            _customPriorCov.HeightChanged += (s, change) => _covGroup.Height += change;
            _alpha.HeightChanged += (s, change) => _alphaGroup.Height += change;
        }

        /// <summary>
        /// These pass through to the collapsible panels so the caller can save and restore which
        /// sections are closed.
        /// </summary>
        public bool PriorCovMatrixClosed { get => _customPriorCov.Closed; set => _customPriorCov.Closed = value; }

        public bool PriorAlphaClosed { get => _alpha.PriorAlphaClosed; set => _alpha.PriorAlphaClosed = value; }

        public bool CovariatesClosed { get => _alpha.CovariatesClosed; set => _alpha.CovariatesClosed = value; }

        public void Initialize(IHBProjectSettings settings, ICovariateInfoProvider covariates)
        {
            // Cleared first so the values set below, which raise ValueChanged and CheckedChanged,
            // are written neither into the previous settings object nor back into the new one.
            _settings = null;
            _covariates = covariates;
            _priorDf.Min = settings.PriorDegreesOfFreedomDefaults.Min;
            _priorDf.Max = settings.PriorDegreesOfFreedomDefaults.Max;
            _priorDf.Default = settings.PriorDegreesOfFreedomDefaults.Value;
            _priorDf.Value = settings.PriorDegreesOfFreedom;
            _priorVariance.Min = settings.PriorVarianceDefaults.Min;
            _priorVariance.Max = settings.PriorVarianceDefaults.Max;
            _priorVariance.Default = settings.PriorVarianceDefaults.Value;
            _priorVariance.Value = settings.PriorVariance;
            _customPriorCov.Checked = settings.UsePriorCovarianceMatrix;
            _settings = settings;
            // Checked was set above while _settings was null, and it raises no event when the
            // state does not change, so the enabled states are applied here.
            CustomPriorCov_CheckedChanged(this, EventArgs.Empty);
            _priorCov.Initialize(settings.PriorCovarianceMatrixInfo);
            _alpha.Initialize(settings.AlphaMatrixInfo, RefreshCovariates);
        }

        public void RestoreDefaultSettings(bool bWarn)
        {
            if (bWarn && MessageBox.Show("This will restore the default advanced settings.  Do you want to continue?",
                "Restore Defaults", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // These assignments go through the ValueChanged and CheckedChanged handlers, which
            // store the defaults in the settings. Initialize must have run first, because
            // _settings is read directly below.
            _priorDf.Value = _priorDf.Default;
            _priorVariance.Value = _priorVariance.Default;
            _customPriorCov.Checked = _settings.UsePriorCovarianceMatrixDefault;
            _alpha.RestoreDefaults(_settings.AlphaMatrixInfo.DefaultType);
        }

        private void CustomPriorCov_CheckedChanged(object sender, EventArgs e)
        {
            if (_settings == null) { return; }
            // The checkbox state is stored first; the matrix editor is then enabled only while the
            // custom matrix is in use.
            _settings.UsePriorCovarianceMatrix = _customPriorCov.Checked;
            _priorCov.Enabled = _customPriorCov.Checked;
            // The prior variance is not used while a custom covariance matrix is.
            _priorVariance.Enabled = !_customPriorCov.Checked;
        }

        /// <summary>Takes the demographics' variables as the covariates, none of them included.</summary>
        private void RefreshCovariates()
        {
            try
            {
                // This method is passed to the alpha view as its refresh callback. A failure in
                // reading or setting the covariates is shown as a message instead of being thrown
                // back into that view.
                _settings.AlphaMatrixInfo.CovariateInfo = _covariates.Covariates;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error creating covariates", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
    }
}
