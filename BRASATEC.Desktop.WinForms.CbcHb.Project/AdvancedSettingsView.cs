/*
 * Lets the user edit a CBC/HB project's advanced settings: prior degrees of freedom, prior
 * variance, an optional custom prior covariance matrix and the alpha matrix. Initialize must run
 * first; it binds the controls to the project, loading each value with its default, minimum and
 * maximum, and from then on the change handlers write edits straight back to the project. The
 * defaults captured in Initialize are what RestoreDefaultSettings reapplies. Layout is kept by
 * hand: child height changes resize their group, and a size change of the covariance group
 * restacks the alpha group below it.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Cbc.Hb.Project;

namespace BRASATEC.Desktop.WinForms.CbcHb.Project
{
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public partial class AdvancedSettingsView : UserControl
	{
		/// <summary>
		/// Set only by Initialize; the handlers below dereference it, so they assume Initialize has
		/// run.
		/// </summary>
		private ICBCHBProject Project;
		private bool bUseCustomPriorCovDefault = false;
		/// <summary>
		/// Captured from the project in Initialize so RestoreDefaultSettings can hand it back to
		/// the alpha matrix view.
		/// </summary>
		private BRASATEC.Desktop.Data.AlphaMatrixInfo.AlphaMatrixType enumAlphaTypeDefault;

		public bool PriorCovMatrixClosed
		{
			get { return this.ckpCustomPriorCov.Closed; }
			set { this.ckpCustomPriorCov.Closed = value; }
		}

		public bool PriorAlphaClosed
		{
			get { return this.viewAlphaMatrix.PriorAlphaClosed; }
			set { this.viewAlphaMatrix.PriorAlphaClosed = value; }
		}

		public bool CovariatesClosed
		{
			get { return this.viewAlphaMatrix.CovariatesClosed; }
			set { this.viewAlphaMatrix.CovariatesClosed = value; }
		}

		private int ScrollBarWidth
		{
			get
			{
				// Zero while the vertical scroll bar is hidden, so centering then uses only the
				// widths.
				return (this.VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0);
			}
		}

		public event HelpEventHandler CovarianceMatrixHelpRequested
		{
			add { this.groupCovMatrix.HelpRequested += value; }
			remove { this.groupCovMatrix.HelpRequested -= value; }
		}

		public event HelpEventHandler AlphaMatrixHelpRequested
		{
			add { this.groupAlpha.HelpRequested += value; }
			remove { this.groupAlpha.HelpRequested -= value; }
		}

		#region Button and link handlers
		public AdvancedSettingsView()
		{
			InitializeComponent();
		}

		public void Initialize(ICBCHBProject project)
		{
			Project = project;
			int iPriorDegDefault = 0, iPriorDegMin = 0, iPriorDegMax = 0;
			// Default, minimum and maximum come back through the ref arguments; the zeros are
			// overwritten.
			Project.GetPriorDegreesOfFreedomDefault(ref iPriorDegDefault, ref iPriorDegMin, ref iPriorDegMax);
			this.numPriorDegreesOfFreedom.Value = Project.PriorDegreesOfFreedom;
			this.numPriorDegreesOfFreedom.Default = iPriorDegDefault;
			this.numPriorDegreesOfFreedom.Min = iPriorDegMin;
			this.numPriorDegreesOfFreedom.Max = iPriorDegMax;
			// Subscribed after the initial Value is set, so loading the project's value does not
			// write it back.
			this.numPriorDegreesOfFreedom.ValueChanged += new EventHandler(this.PriorDegreesOfFreedom_ValueChanged);

			double dPriorVarDefault = 0, dPriorVarMin = 0, dPriorVarMax = 0;
			Project.GetPriorVarianceDefault(ref dPriorVarDefault, ref dPriorVarMin, ref dPriorVarMax);
			this.numPriorVariance.Value = Project.PriorVariance;
			this.numPriorVariance.Default = dPriorVarDefault;
			this.numPriorVariance.Min = dPriorVarMin;
			this.numPriorVariance.Max = dPriorVarMax;
			this.numPriorVariance.ValueChanged += new EventHandler(this.PriorVariance_ValueChanged);

			this.bUseCustomPriorCovDefault = Project.GetUsePriorCovarianceMatrixDefault();
			this.ckpCustomPriorCov.CheckedChanged += new EventHandler(this.CustomPriorCov_CheckedChanged);
			this.ckpCustomPriorCov.Checked = Project.UsePriorCovarianceMatrix;
			// Called directly so the enabled states match the checkbox even if assigning Checked
			// raised no event.
			this.CustomPriorCov_CheckedChanged(this, EventArgs.Empty);
			this.viewPriorCovMatrix.Initialize(Project.PriorCovarianceMatrixInfo);

			this.enumAlphaTypeDefault = Project.AlphaMatrixInfo.DefaultType;
			// The alpha matrix view calls back here to rebuild covariates from the demographic
			// data.
			this.viewAlphaMatrix.Initialize(Project.AlphaMatrixInfo, () => this.AlphaMatrix_RefreshCovariates());
			this.Project.DemographicData.DemographicFileChanged += delegate(object sender, EventArgs e) {
				this.viewAlphaMatrix.RefreshDisplay();
			};
		}

		public void RestoreDefaultSettings(bool bWarn)
		{
			if (bWarn && MessageBox.Show("This will restore the default advanced settings.  Do you want to continue?",
				"Restore Defaults", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			// Assigning Value raises ValueChanged, so each restored default is also stored in the
			// project.
			this.numPriorDegreesOfFreedom.Value = this.numPriorDegreesOfFreedom.Default;
			this.numPriorVariance.Value = this.numPriorVariance.Default;
			this.ckpCustomPriorCov.Checked = this.bUseCustomPriorCovDefault;
			this.viewAlphaMatrix.RestoreDefaults(this.enumAlphaTypeDefault);
		}

		#endregion

		#region Internal event handlers

		/// <summary>
		/// Example: group width 580, panel width 400, no scroll bar gives Left = (580 - 400 + 0) /
		/// 2 = 90; Math.Max keeps it at 0 when the group is narrower than the panel.
		/// </summary>
		private void CovMatrix_SizeChanged(Object sender, EventArgs e)
		{
			// Center the CovMatrix panel inside the groups.
			this.panelCovMatrix.Left = Math.Max((this.groupCovMatrix.Width - this.panelCovMatrix.Width + this.ScrollBarWidth) / 2, 0);

			// The 5 pixels match the top margin on the alpha group.
			this.groupAlpha.Top = this.groupCovMatrix.Bottom + 5;

			this.Invalidate();
		}

		/// <summary>
		/// Convert.ToInt32 rounds a fractional double to the nearest integer, ties to even.
		/// </summary>
		private void PriorDegreesOfFreedom_ValueChanged(object sender, EventArgs e)
		{
			// store value in CBC project
			Project.PriorDegreesOfFreedom = Convert.ToInt32(this.numPriorDegreesOfFreedom.Value);
		}

		private void PriorVariance_ValueChanged(object sender, EventArgs e)
		{
			// store value in CBC project
			Project.PriorVariance = this.numPriorVariance.Value;
		}

		private void CustomPriorCov_CheckedChanged(object sender, EventArgs e)
		{
			// store value in CBC project
			Project.UsePriorCovarianceMatrix = this.ckpCustomPriorCov.Checked;

			// change view
			this.viewPriorCovMatrix.Enabled = this.ckpCustomPriorCov.Checked;
			// A custom covariance matrix and the prior variance are mutually exclusive, so only
			// one is editable at a time.
			this.numPriorVariance.Enabled = !this.ckpCustomPriorCov.Checked;
		}

		private void CustomPriorCov_HeightChanged(object sender, int iNumPixels)
		{
			// Growing this group raises its SizeChanged, which moves the alpha group down by the
			// same amount.
			this.groupCovMatrix.Height += iNumPixels;
		}

		private void AlphaMatrix_HeightChanged(object sender, int iNumPixels)
		{
			this.groupAlpha.Height += iNumPixels;
		}

		private void AlphaMatrix_RefreshCovariates()
		{
			try
			{
				Project.BuildCovariatesFromDemographicData();
			}
			catch (Exception ex)
			{
				// Errors are reported here instead of propagating into the alpha matrix view.
				MessageBox.Show(ex.Message, "Error creating covariates", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		#endregion

	}
}
