using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Cluster.Project;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    /// <summary>
    /// Adds or edits one ensemble run: k-means with a start strategy or hierarchical with a linkage.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddEnsembleRunForm : Form
    {
        /// <summary>
        /// Order must match the cbStart items added in the constructor, since StartStrategy maps
        /// SelectedIndex into this array; for example, index 1 ("Density-based") gives Density.
        /// </summary>
        static readonly StartingStrategy[] Starts = { StartingStrategy.Distance, StartingStrategy.Density, StartingStrategy.Hierarchical };
        /// <summary>
        /// Order must match the cbLinkage items, for the same reason; for example, index 2
        /// ("Complete") gives Complete.
        /// </summary>
        static readonly HierarchicalLinkageMethod[] Linkages = { HierarchicalLinkageMethod.Single, HierarchicalLinkageMethod.Average, HierarchicalLinkageMethod.Complete };

        readonly RadioButton rdKMeans = new RadioButton { Text = "K-Means, starting from", Location = new Point(12, 12), Size = new Size(160, 20), Checked = true };
        readonly RadioButton rdHierarchical = new RadioButton { Text = "Hierarchical, linkage", Location = new Point(12, 42), Size = new Size(160, 20) };
        readonly ComboBox cbStart = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(180, 11), Size = new Size(150, 21) };
        readonly ComboBox cbLinkage = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(180, 41), Size = new Size(150, 21), Enabled = false };
        readonly NumericUpDown numGroups = new NumericUpDown { Minimum = 2, Maximum = ClusterLimits_v3_0_0.MaxGroups, Location = new Point(180, 72), Size = new Size(60, 20) };
        readonly Button btOK = new Button { Text = "Add", DialogResult = DialogResult.OK, Location = new Point(174, 110), Size = new Size(75, 23) };
        readonly Button btCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(255, 110), Size = new Size(75, 23) };

        public AddEnsembleRunForm()
        {
            cbStart.Items.AddRange(new object[] { "Distance-based", "Density-based", "Hierarchical-based" });
            cbLinkage.Items.AddRange(new object[] { "Single", "Average", "Complete" });
            cbStart.SelectedIndex = 0;
            // Average is the default linkage, but its list stays disabled until Hierarchical is
            // chosen.
            cbLinkage.SelectedIndex = 1;
            // One handler is enough: both radio buttons sit directly on the form, so checking one
            // unchecks the other and fires this event either way.
            rdKMeans.CheckedChanged += (s, e) => { cbStart.Enabled = rdKMeans.Checked; cbLinkage.Enabled = !rdKMeans.Checked; };
            Controls.AddRange(new Control[] { rdKMeans, rdHierarchical, cbStart, cbLinkage, new Label { Text = "Number of groups", Location = new Point(12, 74), Size = new Size(160, 20) }, numGroups, btOK, btCancel });
            Text = "Ensemble Run";
            ClientSize = new Size(342, 145);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btOK;
            CancelButton = btCancel;
        }

        public string ButtonText { set => btOK.Text = value; }

        /// <summary>
        /// The value must lie between 2 and MaxGroups, because NumericUpDown rejects values outside
        /// that range.
        /// </summary>
        public int NumGroups { get => (int)numGroups.Value; set => numGroups.Value = value; }

        public ClusterMethod Method
        {
            get => rdHierarchical.Checked ? ClusterMethod.Hierarchical : ClusterMethod.KMeans;
            // Any value other than Hierarchical selects k-means.
            set => (value == ClusterMethod.Hierarchical ? rdHierarchical : rdKMeans).Checked = true;
        }

        /// <summary>
        /// A value that is not in Starts gives index -1, which leaves no start strategy selected.
        /// </summary>
        public StartingStrategy StartStrategy { get => Starts[cbStart.SelectedIndex]; set => cbStart.SelectedIndex = Array.IndexOf(Starts, value); }

        public HierarchicalLinkageMethod Linkage { get => Linkages[cbLinkage.SelectedIndex]; set => cbLinkage.SelectedIndex = Array.IndexOf(Linkages, value); }
    }
}
