using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.HbReg.Data
{
    [ExcludeFromCodeCoverage]
    partial class DataFileView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            this.lblDescription = new BRASATEC.Desktop.WinForms.Core.AutoWrapLabel();
            this.browserDataFile = new BRASATEC.Desktop.WinForms.Application.FileBrowser();
            this.menuActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuActionBrowse = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionOpenExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.Location = new System.Drawing.Point(0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(500, 13);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "The file should be in CSV format, with respondent ID in the first column.  A row " +
    "of labels is allowed.";
            this.lblDescription.SizeChanged += new System.EventHandler(this.Description_SizeChanged);
            // 
            // browserDataFile
            // 
            this.browserDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.browserDataFile.BrowseButtonText = "Browse...";
            this.browserDataFile.BrowseDialogTitle = "";
            this.browserDataFile.ContextMenuStrip = this.menuActions;
            this.browserDataFile.DefaultFolder = "";
            this.browserDataFile.ErrorColor = System.Drawing.Color.Red;
            this.browserDataFile.FileFilter = "";
            this.browserDataFile.FileMustExist = true;
            this.browserDataFile.FileName = "";
            this.browserDataFile.FileNotFoundText = "The file does not exist.";
            this.browserDataFile.InvalidCharactersText = "The filename has invalid characters.";
            this.browserDataFile.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserDataFile.Location = new System.Drawing.Point(0, 29);
            this.browserDataFile.Name = "browserDataFile";
            this.browserDataFile.ShowContextMenuSplit = true;
            this.browserDataFile.Size = new System.Drawing.Size(500, 20);
            this.browserDataFile.TabIndex = 1;
            this.browserDataFile.TextColor = System.Drawing.SystemColors.WindowText;
            this.browserDataFile.FileNameChanged += new System.Action<string>(this.DataFile_FileNameChanged);
            // 
            // menuActions
            // 
            this.menuActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuActionBrowse,
            this.menuActionEdit,
            this.menuActionSummary,
            this.menuActionOpenExcel});
            this.menuActions.Name = "menuActions";
            this.menuActions.Size = new System.Drawing.Size(257, 114);
            // 
            // menuActionBrowse
            // 
            this.menuActionBrowse.Name = "menuActionBrowse";
            this.menuActionBrowse.Size = new System.Drawing.Size(256, 22);
            this.menuActionBrowse.Text = "&Browse...";
            this.menuActionBrowse.Click += new System.EventHandler(this.ActionBrowse_Click);
            // 
            // menuActionEdit
            // 
            this.menuActionEdit.Name = "menuActionEdit";
            this.menuActionEdit.Size = new System.Drawing.Size(256, 22);
            this.menuActionEdit.Text = "&View/Edit...";
            this.menuActionEdit.Click += new System.EventHandler(this.ActionEdit_Click);
            // 
            // menuActionSummary
            // 
            this.menuActionSummary.Name = "menuActionSummary";
            this.menuActionSummary.Size = new System.Drawing.Size(256, 22);
            this.menuActionSummary.Text = "&Summary...";
            this.menuActionSummary.Click += new System.EventHandler(this.ActionSummary_Click);
            // 
            // menuActionOpenExcel
            // 
            this.menuActionOpenExcel.Name = "menuActionOpenExcel";
            this.menuActionOpenExcel.Size = new System.Drawing.Size(256, 22);
            this.menuActionOpenExcel.Text = "&Open in default spreadsheet editor";
            this.menuActionOpenExcel.Click += new System.EventHandler(this.ActionOpenExcel_Click);
            // 
            // DataFileView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.browserDataFile);
            this.Name = "DataFileView";
            this.Size = new System.Drawing.Size(500, 50);
            this.menuActions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private BRASATEC.Desktop.WinForms.Core.AutoWrapLabel lblDescription;
        private BRASATEC.Desktop.WinForms.Application.FileBrowser browserDataFile;
        private System.Windows.Forms.ContextMenuStrip menuActions;
        private System.Windows.Forms.ToolStripMenuItem menuActionBrowse;
        private System.Windows.Forms.ToolStripMenuItem menuActionEdit;
        private System.Windows.Forms.ToolStripMenuItem menuActionSummary;
        private System.Windows.Forms.ToolStripMenuItem menuActionOpenExcel;
    }
}
