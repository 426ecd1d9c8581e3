namespace BRASATEC.Desktop.WinForms.CbcHb.Project
{
	partial class AdvancedSettingsView
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.groupAlpha = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.viewAlphaMatrix = new BRASATEC.Desktop.WinForms.Data.Core.AlphaMatrixView();
			this.groupCovMatrix = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
			this.ckpCustomPriorCov = new BRASATEC.Desktop.WinForms.Core.CheckBoxPanel();
			this.viewPriorCovMatrix = new BRASATEC.Desktop.WinForms.Data.Core.PriorCovarianceMatrixView();
			this.panelCovMatrix = new System.Windows.Forms.Panel();
			this.numPriorDegreesOfFreedom = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
			this.numPriorVariance = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
			this.groupAlpha.SuspendLayout();
			this.groupCovMatrix.SuspendLayout();
			this.ckpCustomPriorCov.SuspendLayout();
			this.panelCovMatrix.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupAlpha
			// 
			this.groupAlpha.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupAlpha.BackColor = System.Drawing.SystemColors.Window;
			this.groupAlpha.Controls.Add(this.viewAlphaMatrix);
			this.groupAlpha.Location = new System.Drawing.Point(0, 505);
			this.groupAlpha.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.groupAlpha.Name = "groupAlpha";
			this.groupAlpha.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
			this.groupAlpha.Size = new System.Drawing.Size(580, 870);
			this.groupAlpha.TabIndex = 1;
			this.groupAlpha.TabStop = false;
			this.groupAlpha.Text = "Alpha Matrix";
			// 
			// viewAlphaMatrix
			// 
			this.viewAlphaMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.viewAlphaMatrix.CovariatesClosed = false;
			this.viewAlphaMatrix.Location = new System.Drawing.Point(0, 20);
			this.viewAlphaMatrix.Margin = new System.Windows.Forms.Padding(0);
			this.viewAlphaMatrix.Name = "viewAlphaMatrix";
			this.viewAlphaMatrix.PriorAlphaClosed = false;
			this.viewAlphaMatrix.Size = new System.Drawing.Size(580, 850);
			this.viewAlphaMatrix.TabIndex = 0;
			this.viewAlphaMatrix.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(this.AlphaMatrix_HeightChanged);
			// 
			// groupCovMatrix
			// 
			this.groupCovMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupCovMatrix.BackColor = System.Drawing.SystemColors.Window;
			this.groupCovMatrix.Controls.Add(this.ckpCustomPriorCov);
			this.groupCovMatrix.Controls.Add(this.panelCovMatrix);
			this.groupCovMatrix.Location = new System.Drawing.Point(0, 0);
			this.groupCovMatrix.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.groupCovMatrix.Name = "groupCovMatrix";
			this.groupCovMatrix.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
			this.groupCovMatrix.Size = new System.Drawing.Size(580, 500);
			this.groupCovMatrix.TabIndex = 0;
			this.groupCovMatrix.TabStop = false;
			this.groupCovMatrix.Text = "Covariance Matrix";
			this.groupCovMatrix.SizeChanged += new System.EventHandler(this.CovMatrix_SizeChanged);
			// 
			// ckpCustomPriorCov
			// 
			this.ckpCustomPriorCov.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ckpCustomPriorCov.BackColor = System.Drawing.SystemColors.Window;
			this.ckpCustomPriorCov.IndentedHeader = true;
			this.ckpCustomPriorCov.Controls.Add(this.viewPriorCovMatrix);
			this.ckpCustomPriorCov.Location = new System.Drawing.Point(0, 78);
			this.ckpCustomPriorCov.Name = "ckpCustomPriorCov";
			this.ckpCustomPriorCov.Size = new System.Drawing.Size(580, 422);
			this.ckpCustomPriorCov.TabIndex = 1;
			this.ckpCustomPriorCov.TabStop = false;
			this.ckpCustomPriorCov.Text = "Use a custom prior covariance matrix";
			this.ckpCustomPriorCov.HeightChanged += new BRASATEC.Desktop.WinForms.Core.HeightChangedHandler(this.CustomPriorCov_HeightChanged);
			// 
			// viewPriorCovMatrix
			// 
			this.viewPriorCovMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.viewPriorCovMatrix.IsSymmetric = true;
			this.viewPriorCovMatrix.Location = new System.Drawing.Point(0, 19);
			this.viewPriorCovMatrix.Name = "viewPriorCovMatrix";
			this.viewPriorCovMatrix.Size = new System.Drawing.Size(580, 403);
			this.viewPriorCovMatrix.TabIndex = 0;
			this.viewPriorCovMatrix.Text = "Prior Covariance Matrix";
			this.viewPriorCovMatrix.VariableText = "Parameters";
			// 
			// panelCovMatrix
			// 
			this.panelCovMatrix.Controls.Add(this.numPriorDegreesOfFreedom);
			this.panelCovMatrix.Controls.Add(this.numPriorVariance);
			this.panelCovMatrix.Location = new System.Drawing.Point(0, 20);
			this.panelCovMatrix.Name = "panelCovMatrix";
			this.panelCovMatrix.Padding = new System.Windows.Forms.Padding(3);
			this.panelCovMatrix.Size = new System.Drawing.Size(400, 57);
			this.panelCovMatrix.TabIndex = 0;
			// 
			// numPriorDegreesOfFreedom
			// 
			this.numPriorDegreesOfFreedom.AllowDecimal = false;
			this.numPriorDegreesOfFreedom.AllowNegative = false;
			this.numPriorDegreesOfFreedom.Default = 2D;
			this.numPriorDegreesOfFreedom.ErrorColor = System.Drawing.Color.Red;
			this.numPriorDegreesOfFreedom.Location = new System.Drawing.Point(6, 6);
			this.numPriorDegreesOfFreedom.Max = 0D;
			this.numPriorDegreesOfFreedom.Min = 0D;
			this.numPriorDegreesOfFreedom.Name = "numPriorDegreesOfFreedom";
			this.numPriorDegreesOfFreedom.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
			this.numPriorDegreesOfFreedom.NumberFieldWidth = 80;
			this.numPriorDegreesOfFreedom.OutOfRangeText = "This value must be between {0} and {1}.";
			this.numPriorDegreesOfFreedom.Size = new System.Drawing.Size(388, 20);
			this.numPriorDegreesOfFreedom.TabIndex = 0;
			this.numPriorDegreesOfFreedom.Text = "Prior degrees of freedom";
			this.numPriorDegreesOfFreedom.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.numPriorDegreesOfFreedom.TextColor = System.Drawing.SystemColors.ControlText;
			this.numPriorDegreesOfFreedom.Value = 0D;
			// 
			// numPriorVariance
			// 
			this.numPriorVariance.AllowDecimal = true;
			this.numPriorVariance.AllowNegative = false;
			this.numPriorVariance.Default = 2D;
			this.numPriorVariance.ErrorColor = System.Drawing.Color.Red;
			this.numPriorVariance.Location = new System.Drawing.Point(6, 32);
			this.numPriorVariance.Max = 0D;
			this.numPriorVariance.Min = 0D;
			this.numPriorVariance.Name = "numPriorVariance";
			this.numPriorVariance.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
			this.numPriorVariance.NumberFieldWidth = 80;
			this.numPriorVariance.OutOfRangeText = "This value must be between {0} and {1}.";
			this.numPriorVariance.Size = new System.Drawing.Size(388, 20);
			this.numPriorVariance.TabIndex = 1;
			this.numPriorVariance.Text = "Prior variance";
			this.numPriorVariance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.numPriorVariance.TextColor = System.Drawing.SystemColors.ControlText;
			this.numPriorVariance.Value = 2D;
			this.numPriorVariance.ValueChanged += new System.EventHandler(this.PriorVariance_ValueChanged);
			// 
			// AdvancedSettingsView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.Controls.Add(this.groupCovMatrix);
			this.Controls.Add(this.groupAlpha);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "AdvancedSettingsView";
			this.Size = new System.Drawing.Size(580, 1375);
			this.groupAlpha.ResumeLayout(false);
			this.groupCovMatrix.ResumeLayout(false);
			this.ckpCustomPriorCov.ResumeLayout(false);
			this.panelCovMatrix.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numPriorDegreesOfFreedom;
		private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting numPriorVariance;
		private BRASATEC.Desktop.WinForms.Core.GroupPanel groupCovMatrix;
		private System.Windows.Forms.Panel panelCovMatrix;
		private BRASATEC.Desktop.WinForms.Core.GroupPanel groupAlpha;
		private BRASATEC.Desktop.WinForms.Data.Core.PriorCovarianceMatrixView viewPriorCovMatrix;
		private BRASATEC.Desktop.WinForms.Core.CheckBoxPanel ckpCustomPriorCov;
		private BRASATEC.Desktop.WinForms.Data.Core.AlphaMatrixView viewAlphaMatrix;
	}
}
