using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.HbReg.Data
{
    [ExcludeFromCodeCoverage]
    partial class ImportCategoryDataForm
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
            this.browserValuesFile = new BRASATEC.Desktop.WinForms.Application.FileBrowser();
            this.lblIntro = new System.Windows.Forms.Label();
            this.btImport = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.timerCheck = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // browserValuesFile
            // 
            this.browserValuesFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browserValuesFile.BrowseButtonText = "Browse...";
            this.browserValuesFile.BrowseDialogTitle = "";
            this.browserValuesFile.DefaultFolder = "";
            this.browserValuesFile.ErrorColor = System.Drawing.Color.Red;
            this.browserValuesFile.FileFilter = "";
            this.browserValuesFile.FileMustExist = true;
            this.browserValuesFile.FileName = "";
            this.browserValuesFile.FileNotFoundText = "The file does not exist.";
            this.browserValuesFile.InvalidCharactersText = "The filename has invalid characters.";
            this.browserValuesFile.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserValuesFile.Location = new System.Drawing.Point(12, 59);
            this.browserValuesFile.Name = "browserValuesFile";
            this.browserValuesFile.Size = new System.Drawing.Size(470, 20);
            this.browserValuesFile.TabIndex = 2;
            this.browserValuesFile.TextColor = System.Drawing.SystemColors.WindowText;
            // 
            // lblIntro
            // 
            this.lblIntro.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIntro.Location = new System.Drawing.Point(12, 9);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(470, 47);
            this.lblIntro.TabIndex = 3;
            this.lblIntro.Text = "Labels and values for categories of some or all variables can be imported from a " +
    "comma-separated values file.  The file should contain four columns for variable " +
    "index, category index, label and value.";
            // 
            // btImport
            // 
            this.btImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btImport.Enabled = false;
            this.btImport.Location = new System.Drawing.Point(318, 106);
            this.btImport.Name = "btImport";
            this.btImport.Size = new System.Drawing.Size(75, 23);
            this.btImport.TabIndex = 4;
            this.btImport.Text = "Import";
            this.btImport.UseVisualStyleBackColor = true;
            this.btImport.Click += new System.EventHandler(this.btImport_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(399, 106);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 5;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // timerCheck
            // 
            this.timerCheck.Enabled = true;
            this.timerCheck.Interval = 1000;
            this.timerCheck.Tick += new System.EventHandler(this.timerCheck_Tick);
            // 
            // ImportCategoryDataForm
            // 
            this.AcceptButton = this.btImport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(494, 141);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btImport);
            this.Controls.Add(this.lblIntro);
            this.Controls.Add(this.browserValuesFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ImportCategoryDataForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Category Information";
            this.ResumeLayout(false);

        }

        #endregion

        private BRASATEC.Desktop.WinForms.Application.FileBrowser browserValuesFile;
        private System.Windows.Forms.Label lblIntro;
        private System.Windows.Forms.Button btImport;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Timer timerCheck;
    }
}
