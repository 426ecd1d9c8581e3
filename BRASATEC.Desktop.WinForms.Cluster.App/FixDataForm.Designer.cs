using System;

namespace BRASATEC.Desktop.WinForms.Cluster.App {
  partial class FixDataForm {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Button btFix;
    private BRASATEC.Desktop.WinForms.Application.StatusStripEx statusStripEx;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button btBrowseDataFile;
    private System.Windows.Forms.TextBox textBoxDataFile;
    private Desktop.WinForms.Core.FileNameTextBoxExtender fileNameTextBoxExtender;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Button btBrowseOutput;
    private System.Windows.Forms.TextBox textBoxOutput;
    private System.Windows.Forms.CheckBox ckStandardize;
    private System.Windows.Forms.CheckBox ckCenter;
    private System.Windows.Forms.Button btClose;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {

        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    public string DataFile {
      get {
        return this.textBoxDataFile.Text;
      }

      set {
        this.textBoxDataFile.Text = value;
        this.textBoxOutput.Text = this.textBoxDataFile.Text.ToLower().Replace(".csv","_new.csv");
      }
    }

    public FixDataForm() {
      this.InitializeComponent();
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixDataForm));
      this.btFix = new System.Windows.Forms.Button();
      this.statusStripEx = new BRASATEC.Desktop.WinForms.Application.StatusStripEx();
      this.label1 = new System.Windows.Forms.Label();
      this.btBrowseDataFile = new System.Windows.Forms.Button();
      this.textBoxDataFile = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.fileNameTextBoxExtender = new BRASATEC.Desktop.WinForms.Core.FileNameTextBoxExtender(this.components);
      this.textBoxOutput = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.btBrowseOutput = new System.Windows.Forms.Button();
      this.ckStandardize = new System.Windows.Forms.CheckBox();
      this.ckCenter = new System.Windows.Forms.CheckBox();
      this.btClose = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // btFix
      // 
      this.btFix.Location = new System.Drawing.Point(163, 184);
      this.btFix.Name = "btFix";
      this.btFix.Size = new System.Drawing.Size(75, 23);
      this.btFix.TabIndex = 0;
      this.btFix.Text = "Run";
      this.btFix.UseVisualStyleBackColor = true;
      this.btFix.Click += new System.EventHandler(this.Fix_Click);
      // 
      // statusStripEx
      // 
      this.statusStripEx.Location = new System.Drawing.Point(0, 254);
      this.statusStripEx.Name = "statusStripEx";
      this.statusStripEx.Size = new System.Drawing.Size(694, 22);
      this.statusStripEx.SizingGrip = false;
      this.statusStripEx.TabIndex = 1;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(12, 9);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(670, 71);
      this.label1.TabIndex = 2;
      this.label1.Text = resources.GetString("label1.Text");
      // 
      // btBrowseDataFile
      // 
      this.btBrowseDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btBrowseDataFile.Location = new System.Drawing.Point(602, 96);
      this.btBrowseDataFile.Name = "btBrowseDataFile";
      this.btBrowseDataFile.Size = new System.Drawing.Size(80, 23);
      this.btBrowseDataFile.TabIndex = 5;
      this.btBrowseDataFile.Text = "Browse...";
      this.btBrowseDataFile.UseVisualStyleBackColor = true;
      this.btBrowseDataFile.Click += new System.EventHandler(this.BrowseDataFile_Click);
      // 
      // textBoxDataFile
      // 
      this.textBoxDataFile.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this.fileNameTextBoxExtender.SetEnabled(this.textBoxDataFile, true);
      this.fileNameTextBoxExtender.SetErrorColor(this.textBoxDataFile, System.Drawing.Color.Red);
      this.fileNameTextBoxExtender.SetExtensions(this.textBoxDataFile, ".csv");
      this.textBoxDataFile.Location = new System.Drawing.Point(12, 97);
      this.textBoxDataFile.Name = "textBoxDataFile";
      this.textBoxDataFile.Size = new System.Drawing.Size(584, 20);
      this.textBoxDataFile.TabIndex = 4;
      this.textBoxDataFile.TextChanged += new System.EventHandler(this.DataFile_TextChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(12, 80);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(86, 13);
      this.label2.TabIndex = 3;
      this.label2.Text = "Source Data File";
      // 
      // textBoxOutput
      // 
      this.textBoxOutput.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
      this.fileNameTextBoxExtender.SetEnabled(this.textBoxOutput, false);
      this.fileNameTextBoxExtender.SetErrorColor(this.textBoxOutput, System.Drawing.Color.Red);
      this.fileNameTextBoxExtender.SetExtensions(this.textBoxOutput, ".csv");
      this.textBoxOutput.Location = new System.Drawing.Point(12, 144);
      this.textBoxOutput.Name = "textBoxOutput";
      this.textBoxOutput.Size = new System.Drawing.Size(584, 20);
      this.textBoxOutput.TabIndex = 7;
      this.textBoxOutput.TextChanged += new System.EventHandler(this.Output_TextChanged);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(12, 127);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(58, 13);
      this.label3.TabIndex = 6;
      this.label3.Text = "Output File";
      // 
      // btBrowseOutput
      // 
      this.btBrowseOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btBrowseOutput.Location = new System.Drawing.Point(602, 143);
      this.btBrowseOutput.Name = "btBrowseOutput";
      this.btBrowseOutput.Size = new System.Drawing.Size(80, 23);
      this.btBrowseOutput.TabIndex = 8;
      this.btBrowseOutput.Text = "Browse...";
      this.btBrowseOutput.UseVisualStyleBackColor = true;
      this.btBrowseOutput.Click += new System.EventHandler(this.BrowseOutput_Click);
      // 
      // ckStandardize
      // 
      this.ckStandardize.AutoSize = true;
      this.ckStandardize.Checked = true;
      this.ckStandardize.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckStandardize.Location = new System.Drawing.Point(12, 188);
      this.ckStandardize.Name = "ckStandardize";
      this.ckStandardize.Size = new System.Drawing.Size(82, 17);
      this.ckStandardize.TabIndex = 9;
      this.ckStandardize.Text = "Standardize";
      this.ckStandardize.UseVisualStyleBackColor = true;
      this.ckStandardize.CheckedChanged += new System.EventHandler(this.Standardize_CheckedChanged);
      // 
      // ckCenter
      // 
      this.ckCenter.AutoSize = true;
      this.ckCenter.Checked = true;
      this.ckCenter.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckCenter.Location = new System.Drawing.Point(100, 188);
      this.ckCenter.Name = "ckCenter";
      this.ckCenter.Size = new System.Drawing.Size(57, 17);
      this.ckCenter.TabIndex = 10;
      this.ckCenter.Text = "Center";
      this.ckCenter.UseVisualStyleBackColor = true;
      this.ckCenter.CheckedChanged += new System.EventHandler(this.Center_CheckedChanged);
      // 
      // btClose
      // 
      this.btClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btClose.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btClose.Location = new System.Drawing.Point(607, 228);
      this.btClose.Name = "btClose";
      this.btClose.Size = new System.Drawing.Size(75, 23);
      this.btClose.TabIndex = 11;
      this.btClose.Text = "Close";
      this.btClose.UseVisualStyleBackColor = true;
      // 
      // FixDataForm
      // 
      this.AcceptButton = this.btClose;
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.CancelButton = this.btClose;
      this.ClientSize = new System.Drawing.Size(694, 276);
      this.Controls.Add(this.btClose);
      this.Controls.Add(this.ckCenter);
      this.Controls.Add(this.ckStandardize);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.btBrowseOutput);
      this.Controls.Add(this.textBoxOutput);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.btBrowseDataFile);
      this.Controls.Add(this.textBoxDataFile);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.statusStripEx);
      this.Controls.Add(this.btFix);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FixDataForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Standardize / Center Data";
      this.Load += new System.EventHandler(this.FormFixData_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormFixData_HelpRequested);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
