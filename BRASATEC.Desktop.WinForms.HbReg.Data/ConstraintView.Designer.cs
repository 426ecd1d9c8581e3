using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.HbReg.Data
{
    [ExcludeFromCodeCoverage]
    partial class ConstraintView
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
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstraintView));
            this.listBoxConstraints = new System.Windows.Forms.ListBox();
            this.tools = new System.Windows.Forms.ToolStrip();
            this.tsbtAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbtRemove = new System.Windows.Forms.ToolStripButton();
            this.tools.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxConstraints
            // 
            this.listBoxConstraints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxConstraints.IntegralHeight = false;
            this.listBoxConstraints.Location = new System.Drawing.Point(0, 25);
            this.listBoxConstraints.Name = "listBoxConstraints";
            this.listBoxConstraints.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxConstraints.Size = new System.Drawing.Size(500, 275);
            this.listBoxConstraints.TabIndex = 1;
            this.listBoxConstraints.SelectedIndexChanged += new System.EventHandler(this.listBoxConstraints_SelectedIndexChanged);
            // 
            // tools
            // 
            this.tools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtAdd,
            this.tsbtRemove});
            this.tools.Location = new System.Drawing.Point(0, 0);
            this.tools.Name = "tools";
            this.tools.Size = new System.Drawing.Size(500, 25);
            this.tools.TabIndex = 0;
            this.tools.Text = "toolStrip1";
            // 
            // tsbtAdd
            // 
            this.tsbtAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbtAdd.Image")));
            this.tsbtAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtAdd.Name = "tsbtAdd";
            this.tsbtAdd.Size = new System.Drawing.Size(58, 22);
            this.tsbtAdd.Text = "Add...";
            this.tsbtAdd.ToolTipText = "Add a new constraint";
            this.tsbtAdd.Click += new System.EventHandler(this.tsbtAdd_Click);
            // 
            // tsbtRemove
            // 
            this.tsbtRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsbtRemove.Image")));
            this.tsbtRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtRemove.Name = "tsbtRemove";
            this.tsbtRemove.Size = new System.Drawing.Size(70, 22);
            this.tsbtRemove.Text = "Remove";
            this.tsbtRemove.ToolTipText = "Remove the selected constraints";
            this.tsbtRemove.Click += new System.EventHandler(this.tsbtRemove_Click);
            // 
            // ConstraintView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.listBoxConstraints);
            this.Controls.Add(this.tools);
            this.Name = "ConstraintView";
            this.Size = new System.Drawing.Size(500, 300);
            this.tools.ResumeLayout(false);
            this.tools.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.ListBox listBoxConstraints;
		private System.Windows.Forms.ToolStrip tools;
		private System.Windows.Forms.ToolStripButton tsbtAdd;
		private System.Windows.Forms.ToolStripButton tsbtRemove;
	}
}
