using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    partial class EstimationSettingsView
    {
        private IContainer components = null;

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
            this.groupBoxMethod = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.rdKMeans = new System.Windows.Forms.RadioButton();
            this.rdEnsemble = new System.Windows.Forms.RadioButton();
            this.kMeansSettingsView = new BRASATEC.Desktop.WinForms.Cluster.App.KMeansSettingsView();
            this.ensembleSettingsView = new BRASATEC.Desktop.WinForms.Cluster.App.EnsembleSettingsView();
            this.groupBoxMethod.SuspendLayout();
            this.SuspendLayout();
            // groupBoxMethod
            this.groupBoxMethod.BackColor = System.Drawing.SystemColors.Window;
            this.groupBoxMethod.Controls.Add(this.rdKMeans);
            this.groupBoxMethod.Controls.Add(this.rdEnsemble);
            this.groupBoxMethod.Location = new System.Drawing.Point(0, 0);
            this.groupBoxMethod.Name = "groupBoxMethod";
            this.groupBoxMethod.ShowClose = false;
            this.groupBoxMethod.TabIndex = 4;
            this.groupBoxMethod.TabStop = false;
            this.groupBoxMethod.Text = "Cluster Method";
            this.groupBoxMethod.Size = new System.Drawing.Size(705, 70);
            // rdKMeans
            this.rdKMeans.AutoSize = true;
            this.rdKMeans.Location = new System.Drawing.Point(13, 24);
            this.rdKMeans.Name = "rdKMeans";
            this.rdKMeans.Size = new System.Drawing.Size(217, 17);
            this.rdKMeans.TabIndex = 0;
            this.rdKMeans.TabStop = true;
            this.rdKMeans.Text = "K-Means, highest reproducibility replicate";
            this.rdKMeans.UseVisualStyleBackColor = true;
            this.rdKMeans.CheckedChanged += new System.EventHandler(this.KMeans_CheckedChanged);
            // rdEnsemble
            this.rdEnsemble.AutoSize = true;
            this.rdEnsemble.Location = new System.Drawing.Point(13, 43);
            this.rdEnsemble.Name = "rdEnsemble";
            this.rdEnsemble.Size = new System.Drawing.Size(167, 17);
            this.rdEnsemble.TabIndex = 2;
            this.rdEnsemble.TabStop = true;
            this.rdEnsemble.Text = "Ensemble, consensus solution";
            this.rdEnsemble.UseVisualStyleBackColor = true;
            this.rdEnsemble.CheckedChanged += new System.EventHandler(this.Ensemble_CheckedChanged);
            // kMeansSettingsView
            this.kMeansSettingsView.BackColor = Color.Transparent;
            this.kMeansSettingsView.Location = new System.Drawing.Point(0, 75);
            this.kMeansSettingsView.Margin = new System.Windows.Forms.Padding(0);
            this.kMeansSettingsView.Name = "kMeansSettingsView";
            this.kMeansSettingsView.Size = new System.Drawing.Size(705, 376);
            this.kMeansSettingsView.TabIndex = 5;
            this.kMeansSettingsView.DirtyChanged += new BRASATEC.Desktop.Application.Abstractions.DirtyEventHandler(this.SubForm_DirtyChanged);
            // ensembleSettingsView
            this.ensembleSettingsView.BackColor = Color.Transparent;
            this.ensembleSettingsView.Location = new System.Drawing.Point(0, 75);
            this.ensembleSettingsView.Name = "ensembleSettingsView";
            this.ensembleSettingsView.Size = new System.Drawing.Size(705, 376);
            this.ensembleSettingsView.TabIndex = 7;
            this.ensembleSettingsView.DirtyChanged += new BRASATEC.Desktop.Application.Abstractions.DirtyEventHandler(this.SubForm_DirtyChanged);
            // EstimationSettingsView
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBoxMethod);
            this.Controls.Add(this.kMeansSettingsView);
            this.Controls.Add(this.ensembleSettingsView);
            this.Name = "EstimationSettingsView";
            this.Size = new System.Drawing.Size(705, 500);
            this.groupBoxMethod.ResumeLayout(false);
            this.groupBoxMethod.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupBoxMethod;
        private System.Windows.Forms.RadioButton rdKMeans;
        private System.Windows.Forms.RadioButton rdEnsemble;
        private KMeansSettingsView kMeansSettingsView;
        private EnsembleSettingsView ensembleSettingsView;
    }
}
