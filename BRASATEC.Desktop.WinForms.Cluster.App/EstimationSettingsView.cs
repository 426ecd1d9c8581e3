/*
 * Lets the user choose K-Means or Ensemble clustering for a cluster project and shows the matching
 * settings panel. Initialize binds the project, passes it to both child panels and checks the
 * radio button for the stored method. Checking a button runs its CheckedChanged handler, which
 * toggles panel visibility and writes the method back to the project. Dirty results from that
 * write and from the child panels are OR-ed into one flag that is re-raised through DirtyChanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cluster.Project;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    [ExcludeFromCodeCoverage]
    public partial class EstimationSettingsView : UserControl
    {
        private IClusterProject _project;
        /// <summary>
        /// Once true, this flag stays true; nothing here clears it.
        /// </summary>
        private bool _isDirty;
        private ClusterMethod _defaultClusterMethod;

        public ClusterMethod ClusterMethod
        {
            get
            {
                if (rdKMeans.Checked)
                    return ClusterMethod.KMeans;
                if (rdEnsemble.Checked)
                    return ClusterMethod.Ensemble;
                // If neither button is checked, Hierarchical is reported.
                return ClusterMethod.Hierarchical;
            }
        }

        public event DirtyEventHandler DirtyChanged;

        public EstimationSettingsView()
        {
            InitializeComponent();
            kMeansSettingsView.DirtyChanged += SubForm_DirtyChanged;
            ensembleSettingsView.DirtyChanged += SubForm_DirtyChanged;
        }

        public void Initialize(IClusterProject project)
        {
            // _project must be set before the switch below, because checking a radio button runs a
            // handler that calls _project.SetClusterMethod.
            _project = project;
            kMeansSettingsView.Initialize(_project);
            ensembleSettingsView.Initialize(_project);

            switch (project.GetClusterMethod(ref _defaultClusterMethod))
            {
                case ClusterMethod.KMeans:
                    rdKMeans.Checked = true;
                    break;
                case ClusterMethod.Ensemble:
                    rdEnsemble.Checked = true;
                    break;
            }

        }
        #region Event Handlers

        /// <summary>
        /// Switching between the buttons fires both handlers. Each handler syncs both panels'
        /// visibility, but only the newly checked one writes to the project.
        /// </summary>
        private void KMeans_CheckedChanged(object sender, System.EventArgs e)
        {
            kMeansSettingsView.Visible = rdKMeans.Checked;
            ensembleSettingsView.Visible = rdEnsemble.Checked;

            if (rdKMeans.Checked)
            {
                _isDirty |= _project.SetClusterMethod(ClusterMethod.KMeans);
                FireDirtyChanged();
            }
        }

        private void Ensemble_CheckedChanged(object sender, System.EventArgs e)
        {
            kMeansSettingsView.Visible = rdKMeans.Checked;
            ensembleSettingsView.Visible = rdEnsemble.Checked;

            if (rdEnsemble.Checked)
            {
                _isDirty |= _project.SetClusterMethod(ClusterMethod.Ensemble);
                FireDirtyChanged();
            }
        }


        #endregion
        private void SubForm_DirtyChanged(object sender, DirtyEventArgs e)
        {
            _isDirty |= e.IsDirty;
            FireDirtyChanged();
        }
        private void FireDirtyChanged()
        {
            DirtyChanged?.Invoke(this, _isDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }
    }
}
