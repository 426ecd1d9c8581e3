/*
 * A user control that shows one model on three tabs (a variable-coding grid, estimation settings
 * and advanced settings), with a bottom toolbar whose buttons depend on the active tab. Initialize
 * always hands the model to the grid, even when it is null. The two settings views are initialized
 * only for a non-null model, and the control is disabled otherwise. BuildPreview and ExportBuild
 * forward subscriptions to the grid. ApplyHB lets a host copy the current model's settings to the
 * other models after the user confirms.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Linq;
using BRASATEC.Analysis.HbReg.Engine;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.HbReg.Project;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.HbReg.Project
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ModelSettingsView : UserControl
    {
        /// <summary>
        /// This is the model last passed to Initialize. Its DependentVariable identifies the source
        /// model when settings are applied to all.
        /// </summary>
        private IModel Model;

        private System.ComponentModel.IContainer components = null;
        private BRASATEC.Desktop.WinForms.Core.TabStrip tabStripModelSettings;
        private BRASATEC.Desktop.WinForms.Core.TabStripItem tabModels;
        private BRASATEC.Desktop.WinForms.Core.TabStripItem tabSettings;
        private EstimationSettingsView viewHBSettings;
        private SubModelGrid viewModel;
        private BRASATEC.Desktop.WinForms.Core.TabStripItem tabAdvanced;
        private AdvancedSettingsView viewAdvanced;
        private ToolStrip toolsGeneral;
        private ToolStripButton tsbtRestoreAdvanced;
        private ToolStripButton tsbtRestoreSettings;
        private ToolStripButton tsbtApply;

        /// <summary>
        /// This returns the Name of the selected tab item, for example "tabSettings", not its
        /// Title.
        /// </summary>
        public string CurrentTab { get { return tabStripModelSettings.SelectedItem.Name; } }

        public event ModelEventHandler BuildPreview
        {
            add { viewModel.BuildPreview += value; } 
            remove { viewModel.BuildPreview -= value; }
        }

        public event ModelEventHandler ExportBuild
        {
            add { viewModel.ExportBuild += value; } 
            remove { viewModel.ExportBuild -= value; }
        }

        public ModelSettingsView()
        {
            InitializeComponent();
        }

        public void Initialize(IModel model, IVariableInfo varinfo, ICovariateInfoProvider covariateinfo, IWinFormsApplicationSettings appsettings)
        {
            Model = model;
            // Disabling the control also disables its tabs and toolbar while no model is loaded.
            this.Enabled = (Model != null);
            viewModel.Initialize(Model, varinfo, appsettings);
            if(Model != null)
            {
                viewHBSettings.Initialize(Model, varinfo, appsettings);
                viewAdvanced.Initialize(Model.Settings, covariateinfo);
            }
        }

        /// <summary>
        /// Each restore button is visible only on its own tab, so it always acts on the view
        /// currently shown.
        /// </summary>
        private void tabStripModelSettings_SelectedItemChanged(object sender, EventArgs e)
        {
            // toggle Models tab toolbar
            toolsGeneral.Visible = (tabStripModelSettings.SelectedItem != tabModels);

            // toggle Restore defaults button on Advanced and Settings tabs
            tsbtRestoreAdvanced.Visible = (tabStripModelSettings.SelectedItem == tabAdvanced);
            tsbtRestoreSettings.Visible = (tabStripModelSettings.SelectedItem == tabSettings);
            tsbtApply.Visible = (tabStripModelSettings.SelectedItem == tabSettings);
        }

        #region Restore Defaults

        /// <summary>
        /// Although named for HB, this is wired to tsbtRestoreSettings and resets the Settings
        /// tab's estimation view.
        /// </summary>
        private void tsbtRestoreHB_Click(object sender, EventArgs e)
        {
            viewHBSettings.RestoreDefaultSettings(true);
        }

        private void tsbtRestoreAdvanced_Click(object sender, EventArgs e)
        {
            viewAdvanced.RestoreDefaultSettings(true);
        }

        #endregion Restore Defaults


        #region Apply to All

        /// <summary>
        /// The dv argument is the dependent variable of the model whose settings are the source.
        /// </summary>
        public delegate void ApplySettingsHandler(int dv);

        private event ApplySettingsHandler eventApplyHB;

        /// <summary>
        /// Adds an event handler for Common HB Settings Apply button click.
        /// </summary>
        public event ApplySettingsHandler ApplyHB
        {
            // Contains compares delegates by target and method, so the same method on the same
            // object is added only once. Removal behaves like an ordinary event.
            add
            {
                // Add the eventhandler unless
                // it is already in the event handler invocation list.
                if ((eventApplyHB == null) || (!eventApplyHB.GetInvocationList().Contains(value)))
                {
                    eventApplyHB += value;
                }
            }
            remove
            {
                eventApplyHB -= value;
            }
        }

        /// <summary>
        /// Answering No leaves everything unchanged. Otherwise the subscribers receive this model's
        /// dependent variable.
        /// </summary>
        private void tsbtApplyHB_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("This will apply these settings to the other models.  Do you want to continue?", "Apply to all",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }
            if (eventApplyHB != null) eventApplyHB(Model.DependentVariable);
        }

        #endregion Apply to All

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tab strip is added before the bottom-docked toolbar, so the toolbar docks first and
        /// the Fill tab strip takes only the space above it. The tabs are created in the order
        /// Models, Settings, Advanced.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelSettingsView));
            this.toolsGeneral = new System.Windows.Forms.ToolStrip();
            this.tsbtRestoreAdvanced = new System.Windows.Forms.ToolStripButton();
            this.tsbtRestoreSettings = new System.Windows.Forms.ToolStripButton();
            this.tsbtApply = new System.Windows.Forms.ToolStripButton();
            this.tabStripModelSettings = new BRASATEC.Desktop.WinForms.Core.TabStrip();
            this.tabModels = new BRASATEC.Desktop.WinForms.Core.TabStripItem();
            this.viewModel = new SubModelGrid();
            this.tabSettings = new BRASATEC.Desktop.WinForms.Core.TabStripItem();
            this.viewHBSettings = new EstimationSettingsView();
            this.tabAdvanced = new BRASATEC.Desktop.WinForms.Core.TabStripItem();
            this.viewAdvanced = new AdvancedSettingsView();
            this.toolsGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabStripModelSettings)).BeginInit();
            this.tabStripModelSettings.SuspendLayout();
            this.tabModels.SuspendLayout();
            this.tabSettings.SuspendLayout();
            this.tabAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolsGeneral
            // 
            this.toolsGeneral.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolsGeneral.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolsGeneral.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtRestoreAdvanced,
            this.tsbtRestoreSettings,
            this.tsbtApply});
            this.toolsGeneral.Location = new System.Drawing.Point(0, 575);
            this.toolsGeneral.Name = "toolsGeneral";
            this.toolsGeneral.Size = new System.Drawing.Size(800, 25);
            this.toolsGeneral.TabIndex = 1;
            this.toolsGeneral.Text = "toolsGeneral";
            // 
            // tsbtRestoreAdvanced
            // 
            this.tsbtRestoreAdvanced.Image = ((System.Drawing.Image)(resources.GetObject("tsbtRestoreAdvanced.Image")));
            this.tsbtRestoreAdvanced.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtRestoreAdvanced.Name = "tsbtRestoreAdvanced";
            this.tsbtRestoreAdvanced.Size = new System.Drawing.Size(112, 22);
            this.tsbtRestoreAdvanced.Text = "Restore Defaults";
            this.tsbtRestoreAdvanced.ToolTipText = "Restore the default settings on this tab";
            this.tsbtRestoreAdvanced.Click += new System.EventHandler(this.tsbtRestoreAdvanced_Click);
            // 
            // tsbtRestoreSettings
            // 
            this.tsbtRestoreSettings.Image = ((System.Drawing.Image)(resources.GetObject("tsbtRestoreSettings.Image")));
            this.tsbtRestoreSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtRestoreSettings.Name = "tsbtRestoreSettings";
            this.tsbtRestoreSettings.Size = new System.Drawing.Size(112, 22);
            this.tsbtRestoreSettings.Text = "Restore Defaults";
            this.tsbtRestoreSettings.ToolTipText = "Restore the default settings on this tab";
            this.tsbtRestoreSettings.Click += new System.EventHandler(this.tsbtRestoreHB_Click);
            // 
            // tsbtApply
            // 
            this.tsbtApply.Image = ((System.Drawing.Image)(resources.GetObject("tsbtApply.Image")));
            this.tsbtApply.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtApply.Name = "tsbtApply";
            this.tsbtApply.Size = new System.Drawing.Size(87, 22);
            this.tsbtApply.Text = "Apply to all";
            this.tsbtApply.ToolTipText = "Apply these settings to the other models";
            this.tsbtApply.Click += new System.EventHandler(this.tsbtApplyHB_Click);
            // 
            // tabStripModelSettings
            // 
            this.tabStripModelSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabStripModelSettings.Items.AddRange(new BRASATEC.Desktop.WinForms.Core.TabStripItem[] {
            this.tabModels,
            this.tabSettings,
            this.tabAdvanced});
            this.tabStripModelSettings.Location = new System.Drawing.Point(0, 0);
            this.tabStripModelSettings.Name = "tabStripModelSettings";
            this.tabStripModelSettings.ShowOverflowGlyph = BRASATEC.Desktop.WinForms.Core.TabStrip.ShowOverflowGlyphOptions.Always;
            this.tabStripModelSettings.Size = new System.Drawing.Size(800, 575);
            this.tabStripModelSettings.TabBackColor = System.Drawing.SystemColors.Window;
            this.tabStripModelSettings.TabIndex = 0;
            this.tabStripModelSettings.Text = "Project";
            this.tabStripModelSettings.SelectedItemChanged += new System.EventHandler(this.tabStripModelSettings_SelectedItemChanged);
            // 
            // tabModels
            // 
            this.tabModels.Controls.Add(this.viewModel);
            this.tabModels.Name = "tabModels";
            this.tabModels.Size = new System.Drawing.Size(798, 554);
            this.tabModels.TabIndex = 0;
            this.tabModels.Title = "Variable Codings";
            // 
            // viewModel
            // 
            this.viewModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewModel.Location = new System.Drawing.Point(0, 0);
            this.viewModel.Name = "viewModel";
            this.viewModel.Size = new System.Drawing.Size(798, 554);
            this.viewModel.TabIndex = 0;
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.viewHBSettings);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.Size = new System.Drawing.Size(798, 554);
            this.tabSettings.TabIndex = 3;
            this.tabSettings.Title = "Settings";
            // 
            // viewHBSettings
            // 
            this.viewHBSettings.AutoScroll = true;
            this.viewHBSettings.ConstraintsClosed = true;
            this.viewHBSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewHBSettings.Location = new System.Drawing.Point(0, 0);
            this.viewHBSettings.Margin = new System.Windows.Forms.Padding(0);
            this.viewHBSettings.Name = "viewHBSettings";
            this.viewHBSettings.Size = new System.Drawing.Size(798, 554);
            this.viewHBSettings.TabIndex = 0;
            // 
            // tabAdvanced
            // 
            this.tabAdvanced.Controls.Add(this.viewAdvanced);
            this.tabAdvanced.Name = "tabAdvanced";
            this.tabAdvanced.Size = new System.Drawing.Size(798, 554);
            this.tabAdvanced.TabIndex = 1;
            this.tabAdvanced.Title = "Advanced";
            // 
            // viewAdvanced
            // 
            this.viewAdvanced.AutoScroll = true;
            this.viewAdvanced.CovariatesClosed = false;
            this.viewAdvanced.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewAdvanced.Location = new System.Drawing.Point(0, 0);
            this.viewAdvanced.Margin = new System.Windows.Forms.Padding(0);
            this.viewAdvanced.Name = "viewAdvanced";
            this.viewAdvanced.PriorAlphaClosed = true;
            this.viewAdvanced.PriorCovMatrixClosed = true;
            this.viewAdvanced.Size = new System.Drawing.Size(798, 554);
            this.viewAdvanced.TabIndex = 0;
            // 
            // ModelSettingsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabStripModelSettings);
            this.Controls.Add(this.toolsGeneral);
            this.Name = "ModelSettingsView";
            this.Size = new System.Drawing.Size(800, 600);
            this.toolsGeneral.ResumeLayout(false);
            this.toolsGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabStripModelSettings)).EndInit();
            this.tabStripModelSettings.ResumeLayout(false);
            this.tabModels.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.tabAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
