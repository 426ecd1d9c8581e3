using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>The view of a single-project program's one project.</summary>
    public abstract class SdiProjectView : UserControl
    {
        /// <summary>Null while no project is open.</summary>
        public abstract string ProjectFileName { get; }

        /// <summary>The open project's dirty state; null while no project is open.</summary>
        public abstract ISupportDirtyEvents DirtyEvents { get; }

        public abstract string GetProjectFileName(IWinFormsProjectWizard wizard);

        public abstract bool CreateProject(IWinFormsProjectWizard wizard, IAdvancedStatus status, IUserInteraction userInteraction);

        public abstract bool OpenProject(string projectFileName, IAdvancedStatus status, IUserInteraction userInteraction);

        /// <summary>Closes the project; Cancel when the user kept it open.</summary>
        public abstract DialogResult Close(IUserInteraction userInteraction);
    }
}
