/*
 * A user control that lists the dependent variables from an IVariableInfo and reports the chosen
 * variable's index through SelectionChanged. Initialize stores the info source, subscribes to its
 * type and label change events, and rebuilds the list. Those events rebuild the list again and
 * keep the previous selection. The import toolbar button's Click is exposed directly as
 * ImportModelsClicked. Initialize must run before any change event can arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.HbReg.Project
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ModelListView : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private ListBox lbDependentVariables;
        private ToolStrip toolStripActions;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton tsbtImportModels;

        /// <summary>
        /// This is the source set by Initialize. VariableChanged reads it again when it rebuilds
        /// the list.
        /// </summary>
        private IVariableInfo VariableInfo { get; set; }

        public ModelListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The event is raised with the variable index stored in the selected item, not its list
        /// position. It is raised with -1 when nothing is selected or the list is empty.
        /// </summary>
        public event ModelListViewSelectionHandler SelectionChanged;

        public event EventHandler ImportModelsClicked
        {
            add { tsbtImportModels.Click += value; }
            remove { tsbtImportModels.Click -= value; }
        }

        public void Initialize(IVariableInfo varinfo, bool bSelectFirst = true)
        {
            VariableInfo = varinfo;
            // Removing the handlers before adding them keeps repeated calls, including the ones
            // made by VariableChanged, from attaching them twice to the same source.
            VariableInfo.VariableTypeChanged -= VariableTypeChanged;
            VariableInfo.VariableLabelChanged -= VariableChanged;
            VariableInfo.VariableTypeChanged += VariableTypeChanged;
            VariableInfo.VariableLabelChanged += VariableChanged;

            lbDependentVariables.Items.Clear();

            // Each item pairs a variable index with its label, so a selection maps back to the
            // variable whatever its position.
            lbDependentVariables.Items.AddRange(VariableInfo.DependentVariables.Select(dv => new IndexedListBoxItem { Index = dv, Label = VariableInfo.GetVariableLabel(dv)}).ToArray());

            if (bSelectFirst && (lbDependentVariables.Items.Count > 0))
            {
                // Setting SelectedIndex raises SelectedIndexChanged, and that handler reports the
                // selection.
                lbDependentVariables.SelectedIndex = 0;
            }

            // An empty list never changes selection, so -1 is reported explicitly. If the handler
            // throws, the inner exception's message is shown when one exists.
            if(lbDependentVariables.Items.Count == 0)
            {
                try
                {
                    if (SelectionChanged != null) this.Invoke(SelectionChanged, -1);
                }
                catch (Exception exc)
                {
                    MessageBox.Show((exc.InnerException ?? exc).Message, "Error", MessageBoxButtons.OK,
                                                MessageBoxIcon.Asterisk);
                }
            }
        }

        private void VariableTypeChanged(int iVariable, HbRegVariableType enumType)
        {
            VariableChanged(this, EventArgs.Empty);
        }

        private void VariableInfo_VariableOffstateChanged(int iVariable, int iCategory, bool bOffstate)
        {
            VariableChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The selected variable index is remembered before the rebuild, the list is rebuilt
        /// without auto-selecting, and the item with the same index is reselected. For example,
        /// with variables 3, 5, 7 and 5 selected, 5 sits at position 1, so SelectedIndex becomes 1.
        /// If the variable is gone, nothing is selected.
        /// </summary>
        private void VariableChanged(object sender, EventArgs e)
        {
            var iActiveVarIndex = -1;
            if (lbDependentVariables.SelectedIndex > -1)
            {
                iActiveVarIndex = (lbDependentVariables.SelectedItem as IndexedListBoxItem).Index;
            }
            this.Initialize(VariableInfo, false);
            for (var i = 0; i < lbDependentVariables.Items.Count; i++)
            {
                if ((lbDependentVariables.Items[i] as IndexedListBoxItem).Index == iActiveVarIndex)
                {
                    lbDependentVariables.SelectedIndex = i;
                }
            }
        }

        /// <summary>
        /// The list position is translated to the item's variable index before the event is raised,
        /// and -1 passes through unchanged.
        /// </summary>
        private void lbDependentVariables_SelectedIndexChanged(object sender, EventArgs e)
        {
            var iSelectedVar = lbDependentVariables.SelectedIndex;
            if(iSelectedVar != -1)
                iSelectedVar = (lbDependentVariables.SelectedItem as IndexedListBoxItem).Index;
            try
            {
                if (SelectionChanged != null) this.Invoke(SelectionChanged, iSelectedVar);
            }
            catch (Exception exc)
            {
                MessageBox.Show((exc.InnerException ?? exc).Message, "Error", MessageBoxButtons.OK,
                                            MessageBoxIcon.Asterisk);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The toolbar is added after the Fill-docked list, so it docks at the top first and the
        /// list takes the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelListView));
            this.lbDependentVariables = new System.Windows.Forms.ListBox();
            this.toolStripActions = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tsbtImportModels = new System.Windows.Forms.ToolStripButton();
            this.toolStripActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbDependentVariables
            // 
            this.lbDependentVariables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbDependentVariables.FormattingEnabled = true;
            this.lbDependentVariables.IntegralHeight = false;
            this.lbDependentVariables.Location = new System.Drawing.Point(0, 25);
            this.lbDependentVariables.Name = "lbDependentVariables";
            this.lbDependentVariables.Size = new System.Drawing.Size(250, 375);
            this.lbDependentVariables.TabIndex = 0;
            this.lbDependentVariables.SelectedIndexChanged += new System.EventHandler(this.lbDependentVariables_SelectedIndexChanged);
            // 
            // toolStripActions
            // 
            this.toolStripActions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.tsbtImportModels});
            this.toolStripActions.Location = new System.Drawing.Point(0, 0);
            this.toolStripActions.Name = "toolStripActions";
            this.toolStripActions.Size = new System.Drawing.Size(250, 25);
            this.toolStripActions.TabIndex = 8;
            this.toolStripActions.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(46, 22);
            this.toolStripLabel1.Text = "Models";
            // 
            // tsbtImportModels
            // 
            this.tsbtImportModels.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbtImportModels.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.tsbtImportModels.Image = ((System.Drawing.Image)(resources.GetObject("tsbtImportModels.Image")));
            this.tsbtImportModels.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtImportModels.Name = "tsbtImportModels";
            this.tsbtImportModels.Size = new System.Drawing.Size(23, 22);
            this.tsbtImportModels.Text = "Import...";
            this.tsbtImportModels.ToolTipText = "Import model specifications from file";
            // 
            // ModelListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lbDependentVariables);
            this.Controls.Add(this.toolStripActions);
            this.Name = "ModelListView";
            this.Size = new System.Drawing.Size(250, 400);
            this.toolStripActions.ResumeLayout(false);
            this.toolStripActions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
