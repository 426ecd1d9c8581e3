using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>The main window of a single-project program: the menu, the one project view and a status bar.</summary>
    public class SdiMainForm : ApplicationMainForm
    {
        private readonly AdvancedStatusStrip _status = new AdvancedStatusStrip { Name = "statusMain" };

        public SdiMainForm(MruManager mruManager, SdiProjectView projectView) : base(mruManager, false)
        {
            ProjectView = projectView;
            projectView.Dock = DockStyle.Fill;
            _status.DefaultMessage = "Ready";
            Controls.Add(projectView);
            Controls.Add(_status);
            projectView.BringToFront();
        }

        public SdiProjectView ProjectView { get; }

        /// <summary>The status bar handed to the project view.</summary>
        public IAdvancedStatus Status => _status;
    }
}
