using BRASATEC.Desktop.Data.Cluster.Project;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
	partial class EnsembleSettingsView
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The list of settings currently being used to create the ensemble.
		/// </summary>
		private ListViewEx lvEnsemble;

		/// <summary>
		/// The column header for the method column in the ensemble list
		/// </summary>
		private System.Windows.Forms.ColumnHeader columnHeaderMethod;

		/// <summary>
		/// The column header for the groups column in the ensemble list
		/// </summary>
		private System.Windows.Forms.ColumnHeader columnHeaderNumGroups;

		/// <summary>
		/// The button for adding a new run to the ensemble.
		/// </summary>
		private System.Windows.Forms.Button btAdd;

		/// <summary>
		/// The button for removing a run from the list.
		/// </summary>
		private System.Windows.Forms.Button btRemove;

		private NumericTextBoxExtender numericTextBoxExtender;

		private FileNameTextBoxExtender fileNameTextBoxExtender;

		/// <summary>
		/// The group panel that contains the controls for indicating which preprocessings to use.
		/// </summary>
		private GroupPanel groupBoxData;

		private System.Windows.Forms.CheckBox ckCenter;

		private System.Windows.Forms.CheckBox ckStandardize;

		private GroupPanel groupBoxDefaults;

		private System.Windows.Forms.Button btRestoreDefaults;

		private GroupPanel groupBoxEnsemble;

		private System.Windows.Forms.CheckBox ckCustomEnsemble;

		private GroupPanel groupBoxSolutionsSettings;

		private System.Windows.Forms.Label lblMaxGroups;

		private System.Windows.Forms.Label lblMinGroups;

		private System.Windows.Forms.TextBox textBoxMaxGroups;

		private System.Windows.Forms.TextBox textBoxMinGroups;

		private System.Windows.Forms.Button btBrowseCustomEnsemble;

		private System.Windows.Forms.TextBox txtCustomEnsemble;

		private System.Windows.Forms.Label lblRandomSeed;

		private System.Windows.Forms.TextBox textBoxRandomSeed;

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
			this.components = new System.ComponentModel.Container();
			this.lvEnsemble = new ListViewEx();
			this.columnHeaderMethod = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderNumGroups = new System.Windows.Forms.ColumnHeader();
			this.btAdd = new System.Windows.Forms.Button();
			this.btRemove = new System.Windows.Forms.Button();
			this.groupBoxData = new GroupPanel();
			this.ckCenter = new System.Windows.Forms.CheckBox();
			this.ckStandardize = new System.Windows.Forms.CheckBox();
			this.groupBoxDefaults = new GroupPanel();
			this.btRestoreDefaults = new System.Windows.Forms.Button();
			this.groupBoxEnsemble = new GroupPanel();
			this.lblRandomSeed = new System.Windows.Forms.Label();
			this.textBoxRandomSeed = new System.Windows.Forms.TextBox();
			this.btBrowseCustomEnsemble = new System.Windows.Forms.Button();
			this.txtCustomEnsemble = new System.Windows.Forms.TextBox();
			this.ckCustomEnsemble = new System.Windows.Forms.CheckBox();
			this.groupBoxSolutionsSettings = new GroupPanel();
			this.lblMaxGroups = new System.Windows.Forms.Label();
			this.lblMinGroups = new System.Windows.Forms.Label();
			this.textBoxMaxGroups = new System.Windows.Forms.TextBox();
			this.textBoxMinGroups = new System.Windows.Forms.TextBox();
			this.fileNameTextBoxExtender = new FileNameTextBoxExtender(this.components);
			this.numericTextBoxExtender = new NumericTextBoxExtender(this.components);
			this.groupBoxData.SuspendLayout();
			this.groupBoxDefaults.SuspendLayout();
			this.groupBoxEnsemble.SuspendLayout();
			this.groupBoxSolutionsSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvEnsemble
			// 
			this.lvEnsemble.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
							| System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right)));
			this.lvEnsemble.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeaderMethod,
				this.columnHeaderNumGroups});
			this.lvEnsemble.HideSelection = false;
			this.lvEnsemble.Location = new System.Drawing.Point(10, 23);
			this.lvEnsemble.Name = "lvEnsemble";
			this.lvEnsemble.Size = new System.Drawing.Size(334, 220);
			this.lvEnsemble.TabIndex = 0;
			this.lvEnsemble.UseCompatibleStateImageBehavior = false;
			this.lvEnsemble.View = System.Windows.Forms.View.Details;
			this.lvEnsemble.SelectedIndexChanged += new System.EventHandler(this.Ensemble_SelectedIndexChanged);
			this.lvEnsemble.DoubleClick += new System.EventHandler(this.Ensemble_DoubleClick);
			// 
			// columnHeaderMethod
			// 
			this.columnHeaderMethod.Text = "Method";
			this.columnHeaderMethod.Width = 250;
			// 
			// columnHeaderNumGroups
			// 
			this.columnHeaderNumGroups.Text = "Groups";
			this.columnHeaderNumGroups.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.columnHeaderNumGroups.Width = 50;
			// 
			// btAdd
			// 
			this.btAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btAdd.Location = new System.Drawing.Point(182, 249);
			this.btAdd.Name = "btAdd";
			this.btAdd.Size = new System.Drawing.Size(75, 20);
			this.btAdd.TabIndex = 1;
			this.btAdd.Text = "Add...";
			this.btAdd.UseVisualStyleBackColor = true;
			this.btAdd.Click += new System.EventHandler(this.Add_Click);
			// 
			// btRemove
			// 
			this.btRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btRemove.Location = new System.Drawing.Point(263, 249);
			this.btRemove.Name = "btRemove";
			this.btRemove.Size = new System.Drawing.Size(75, 20);
			this.btRemove.TabIndex = 2;
			this.btRemove.Text = "Remove";
			this.btRemove.UseVisualStyleBackColor = true;
			this.btRemove.Click += new System.EventHandler(this.Remove_Click);
			// 
			// groupBoxData
			// 
			this.groupBoxData.BackColor = System.Drawing.SystemColors.Window;
			this.groupBoxData.Controls.Add(this.ckCenter);
			this.groupBoxData.Controls.Add(this.ckStandardize);
			this.groupBoxData.Location = new System.Drawing.Point(0, 85);
			this.groupBoxData.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.groupBoxData.Name = "groupBoxData";
			this.groupBoxData.ShowClose = false;
			this.groupBoxData.Size = new System.Drawing.Size(350, 70);
			this.groupBoxData.TabIndex = 1;
			this.groupBoxData.TabStop = false;
			this.groupBoxData.Text = "Data";
			// 
			// ckCenter
			// 
			this.ckCenter.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ckCenter.Location = new System.Drawing.Point(71, 45);
			this.ckCenter.Name = "ckCenter";
			this.ckCenter.Size = new System.Drawing.Size(214, 19);
			this.ckCenter.TabIndex = 1;
			this.ckCenter.Text = "Center cases";
			this.ckCenter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ckCenter.UseVisualStyleBackColor = true;
			this.ckCenter.CheckedChanged += new System.EventHandler(this.Center_CheckedChanged);
			// 
			// ckStandardize
			// 
			this.ckStandardize.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ckStandardize.Location = new System.Drawing.Point(71, 23);
			this.ckStandardize.Name = "ckStandardize";
			this.ckStandardize.Size = new System.Drawing.Size(214, 19);
			this.ckStandardize.TabIndex = 0;
			this.ckStandardize.Text = "Standardize variables";
			this.ckStandardize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ckStandardize.UseVisualStyleBackColor = true;
			this.ckStandardize.CheckedChanged += new System.EventHandler(this.Standardize_CheckedChanged);
			// 
			// groupBoxDefaults
			// 
			this.groupBoxDefaults.BackColor = System.Drawing.SystemColors.Window;
			this.groupBoxDefaults.Controls.Add(this.btRestoreDefaults);
			this.groupBoxDefaults.Location = new System.Drawing.Point(0, 160);
			this.groupBoxDefaults.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.groupBoxDefaults.Name = "groupBoxDefaults";
			this.groupBoxDefaults.ShowClose = false;
			this.groupBoxDefaults.Size = new System.Drawing.Size(350, 50);
			this.groupBoxDefaults.TabIndex = 2;
			this.groupBoxDefaults.TabStop = false;
			this.groupBoxDefaults.Text = "Restore Defaults";
			// 
			// btRestoreDefaults
			// 
			this.btRestoreDefaults.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btRestoreDefaults.Location = new System.Drawing.Point(8, 23);
			this.btRestoreDefaults.Name = "btRestoreDefaults";
			this.btRestoreDefaults.Size = new System.Drawing.Size(336, 23);
			this.btRestoreDefaults.TabIndex = 0;
			this.btRestoreDefaults.Text = "Restore defaults";
			this.btRestoreDefaults.Click += new System.EventHandler(this.RestoreDefaults_Click);
			// 
			// groupBoxEnsemble
			// 
			this.groupBoxEnsemble.BackColor = System.Drawing.SystemColors.Window;
			this.groupBoxEnsemble.Controls.Add(this.lblRandomSeed);
			this.groupBoxEnsemble.Controls.Add(this.textBoxRandomSeed);
			this.groupBoxEnsemble.Controls.Add(this.btBrowseCustomEnsemble);
			this.groupBoxEnsemble.Controls.Add(this.txtCustomEnsemble);
			this.groupBoxEnsemble.Controls.Add(this.ckCustomEnsemble);
			this.groupBoxEnsemble.Controls.Add(this.lvEnsemble);
			this.groupBoxEnsemble.Controls.Add(this.btRemove);
			this.groupBoxEnsemble.Controls.Add(this.btAdd);
			this.groupBoxEnsemble.Location = new System.Drawing.Point(355, 0);
			this.groupBoxEnsemble.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			this.groupBoxEnsemble.Name = "groupBoxEnsemble";
			this.groupBoxEnsemble.ShowClose = false;
			this.groupBoxEnsemble.Size = new System.Drawing.Size(350, 380);
			this.groupBoxEnsemble.TabIndex = 3;
			this.groupBoxEnsemble.TabStop = false;
			this.groupBoxEnsemble.Text = "Ensemble";
			// 
			// lblRandomSeed
			// 
			this.lblRandomSeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblRandomSeed.Location = new System.Drawing.Point(8, 349);
			this.lblRandomSeed.Name = "lblRandomSeed";
			this.lblRandomSeed.Size = new System.Drawing.Size(256, 20);
			this.lblRandomSeed.TabIndex = 6;
			this.lblRandomSeed.Text = "Random starting seed";
			this.lblRandomSeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxRandomSeed, false);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxRandomSeed, false);
			this.textBoxRandomSeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.numericTextBoxExtender.SetDefault(this.textBoxRandomSeed, 0D);
			this.numericTextBoxExtender.SetEnabled(this.textBoxRandomSeed, true);
			this.fileNameTextBoxExtender.SetEnabled(this.textBoxRandomSeed, false);
			this.fileNameTextBoxExtender.SetErrorColor(this.textBoxRandomSeed, System.Drawing.Color.Red);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxRandomSeed, System.Drawing.Color.Red);
			this.fileNameTextBoxExtender.SetExtensions(this.textBoxRandomSeed, "");
			this.textBoxRandomSeed.Location = new System.Drawing.Point(272, 349);
			this.numericTextBoxExtender.SetMax(this.textBoxRandomSeed, 10000D);
			this.numericTextBoxExtender.SetMin(this.textBoxRandomSeed, 0D);
			this.textBoxRandomSeed.Name = "textBoxRandomSeed";
			this.textBoxRandomSeed.Size = new System.Drawing.Size(72, 20);
			this.textBoxRandomSeed.TabIndex = 7;
			this.textBoxRandomSeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxRandomSeed.TextChanged += new System.EventHandler(this.RandomSeed_TextChanged);

			// 
			// btBrowseCustomEnsemble
			// 
			this.btBrowseCustomEnsemble.Location = new System.Drawing.Point(292, 303);
			this.btBrowseCustomEnsemble.Name = "btBrowseCustomEnsemble";
			this.btBrowseCustomEnsemble.Size = new System.Drawing.Size(52, 20);
			this.btBrowseCustomEnsemble.TabIndex = 5;
			this.btBrowseCustomEnsemble.Text = "Browse...";
			this.btBrowseCustomEnsemble.UseVisualStyleBackColor = true;
			this.btBrowseCustomEnsemble.Click += new System.EventHandler(this.BrowseCustomEnsemble_Click);
			// 
			// txtCustomEnsemble
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.txtCustomEnsemble, false);
			this.numericTextBoxExtender.SetAllowNegative(this.txtCustomEnsemble, false);
			this.numericTextBoxExtender.SetDefault(this.txtCustomEnsemble, 0D);
			this.numericTextBoxExtender.SetEnabled(this.txtCustomEnsemble, false);
			this.fileNameTextBoxExtender.SetEnabled(this.txtCustomEnsemble, true);
			this.fileNameTextBoxExtender.SetErrorColor(this.txtCustomEnsemble, System.Drawing.Color.Red);
			this.numericTextBoxExtender.SetErrorColor(this.txtCustomEnsemble, System.Drawing.Color.Red);
			this.fileNameTextBoxExtender.SetExtensions(this.txtCustomEnsemble, ".csv");
			this.txtCustomEnsemble.Location = new System.Drawing.Point(30, 303);
			this.numericTextBoxExtender.SetMax(this.txtCustomEnsemble, System.Double.MaxValue);
			this.numericTextBoxExtender.SetMin(this.txtCustomEnsemble, System.Double.MinValue);
			this.txtCustomEnsemble.Name = "txtCustomEnsemble";
			this.txtCustomEnsemble.Size = new System.Drawing.Size(256, 20);
			this.txtCustomEnsemble.TabIndex = 4;
			this.txtCustomEnsemble.TextChanged += new System.EventHandler(this.CustomEnsemble_TextChanged);
			// 
			// ckCustomEnsemble
			// 
			this.ckCustomEnsemble.AutoSize = true;
			this.ckCustomEnsemble.Location = new System.Drawing.Point(10, 280);
			this.ckCustomEnsemble.Name = "ckCustomEnsemble";
			this.ckCustomEnsemble.Size = new System.Drawing.Size(146, 17);
			this.ckCustomEnsemble.TabIndex = 3;
			this.ckCustomEnsemble.Text = "Use custom ensemble file";
			this.ckCustomEnsemble.UseVisualStyleBackColor = true;
			this.ckCustomEnsemble.CheckedChanged += new System.EventHandler(this.CustomEnsemble_CheckedChanged);
			// 
			// groupBoxSolutionsSettings
			// 
			this.groupBoxSolutionsSettings.BackColor = System.Drawing.SystemColors.Window;
			this.groupBoxSolutionsSettings.Controls.Add(this.lblMaxGroups);
			this.groupBoxSolutionsSettings.Controls.Add(this.lblMinGroups);
			this.groupBoxSolutionsSettings.Controls.Add(this.textBoxMaxGroups);
			this.groupBoxSolutionsSettings.Controls.Add(this.textBoxMinGroups);
			this.groupBoxSolutionsSettings.Location = new System.Drawing.Point(0, 0);
			this.groupBoxSolutionsSettings.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.groupBoxSolutionsSettings.Name = "groupBoxSolutionsSettings";
			this.groupBoxSolutionsSettings.ShowClose = false;
			this.groupBoxSolutionsSettings.Size = new System.Drawing.Size(350, 80);
			this.groupBoxSolutionsSettings.TabIndex = 0;
			this.groupBoxSolutionsSettings.TabStop = false;
			this.groupBoxSolutionsSettings.Text = "General";
			// 
			// lblMaxGroups
			// 
			this.lblMaxGroups.Location = new System.Drawing.Point(8, 48);
			this.lblMaxGroups.Name = "lblMaxGroups";
			this.lblMaxGroups.Size = new System.Drawing.Size(256, 20);
			this.lblMaxGroups.TabIndex = 2;
			this.lblMaxGroups.Text = "Maximum number of groups";
			this.lblMaxGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblMinGroups
			// 
			this.lblMinGroups.Location = new System.Drawing.Point(8, 23);
			this.lblMinGroups.Name = "lblMinGroups";
			this.lblMinGroups.Size = new System.Drawing.Size(256, 20);
			this.lblMinGroups.TabIndex = 0;
			this.lblMinGroups.Text = "Minimum number of groups";
			this.lblMinGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxMaxGroups
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxMaxGroups, false);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxMaxGroups, false);
			this.numericTextBoxExtender.SetDefault(this.textBoxMaxGroups, 5D);
			this.numericTextBoxExtender.SetEnabled(this.textBoxMaxGroups, true);
			this.fileNameTextBoxExtender.SetEnabled(this.textBoxMaxGroups, false);
			this.fileNameTextBoxExtender.SetErrorColor(this.textBoxMaxGroups, System.Drawing.Color.Red);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxMaxGroups, System.Drawing.Color.Red);
			this.fileNameTextBoxExtender.SetExtensions(this.textBoxMaxGroups, "");
			this.textBoxMaxGroups.Location = new System.Drawing.Point(270, 49);
			this.numericTextBoxExtender.SetMax(this.textBoxMaxGroups, 30D);
			this.numericTextBoxExtender.SetMin(this.textBoxMaxGroups, 2D);
			this.textBoxMaxGroups.Name = "textBoxMaxGroups";
			this.textBoxMaxGroups.Size = new System.Drawing.Size(72, 20);
			this.textBoxMaxGroups.TabIndex = 3;
			this.textBoxMaxGroups.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMaxGroups.TextChanged += new System.EventHandler(this.MaxGroups_TextChanged);
			// 
			// textBoxMinGroups
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxMinGroups, false);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxMinGroups, false);
			this.numericTextBoxExtender.SetDefault(this.textBoxMinGroups, 2D);
			this.numericTextBoxExtender.SetEnabled(this.textBoxMinGroups, true);
			this.fileNameTextBoxExtender.SetEnabled(this.textBoxMinGroups, false);
			this.fileNameTextBoxExtender.SetErrorColor(this.textBoxMinGroups, System.Drawing.Color.Red);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxMinGroups, System.Drawing.Color.Red);
			this.fileNameTextBoxExtender.SetExtensions(this.textBoxMinGroups, "");
			this.textBoxMinGroups.Location = new System.Drawing.Point(270, 23);
			this.numericTextBoxExtender.SetMax(this.textBoxMinGroups, 30D);
			this.numericTextBoxExtender.SetMin(this.textBoxMinGroups, 2D);
			this.textBoxMinGroups.Name = "textBoxMinGroups";
			this.textBoxMinGroups.Size = new System.Drawing.Size(72, 20);
			this.textBoxMinGroups.TabIndex = 1;
			this.textBoxMinGroups.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxMinGroups.TextChanged += new System.EventHandler(this.MinGroups_TextChanged);
			// 
			// EnsembleSettingsView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.groupBoxSolutionsSettings);
			this.Controls.Add(this.groupBoxEnsemble);
			this.Controls.Add(this.groupBoxDefaults);
			this.Controls.Add(this.groupBoxData);
			this.Name = "EnsembleSettingsView";
			this.Size = new System.Drawing.Size(705, 380);
			this.groupBoxData.ResumeLayout(false);
			this.groupBoxDefaults.ResumeLayout(false);
			this.groupBoxEnsemble.ResumeLayout(false);
			this.groupBoxEnsemble.PerformLayout();
			this.groupBoxSolutionsSettings.ResumeLayout(false);
			this.groupBoxSolutionsSettings.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
