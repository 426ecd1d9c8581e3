/*
 * Hosts each project in its own MDI child window of the main window, which carries the extra menu
 * items from TMenuItems. Before a project is created or opened, FindOpen looks for a child that
 * already holds that file, so one file is never shown twice. A new TProjectForm is disposed
 * unshown when its project can't be created or opened, and Show parents it to the main window only
 * on success. Closing asks every child to close and reports whether all of them did.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>A program whose projects open in MDI child windows of the main window.</summary>
    public abstract class MdiApplication<TApp, TSettingsIface, TSettings, TSettingsView, TProjectForm, TMenuItems>
        : WinFormsApplication<TApp, TSettingsIface, TSettings, TSettingsView, ApplicationMainForm>, IWinFormsMdiApplication
        where TApp : MdiApplication<TApp, TSettingsIface, TSettings, TSettingsView, TProjectForm, TMenuItems>, new()
        where TSettingsIface : class, IWinFormsApplicationSettings
        where TSettings : TSettingsIface, new()
        where TSettingsView : UserControl, IWinFormsAppSettingsView, new()
        where TProjectForm : Form, IWinFormsMdiProjectForm, new()
        where TMenuItems : IWinFormsMdiAppAdditionalMenuItems, new()
    {
        protected override ApplicationMainForm CreateMainForm(MruManager mruManager)
        {
            var form = new ApplicationMainForm(mruManager, true);
            // The menu items read Instance, which exists by now.
            new TMenuItems().AddTo(form.MainMenuStrip);
            return form;
        }

        /// <summary>
        /// Built fresh on each read as a snapshot array, so a later read sees only the children
        /// that are still open.
        /// </summary>
        private TProjectForm[] ProjectForms => MainForm.MdiChildren.OfType<TProjectForm>().ToArray();

        /// <summary>
        /// Both paths are made full and compared case-sensitively: with the working folder C:\work,
        /// "p\a.prj" matches "C:\work\p\a.prj", but "P\a.prj" does not. Children with no file name
        /// never match.
        /// </summary>
        private TProjectForm FindOpen(string projectFileName) =>
            ProjectForms.FirstOrDefault(f => f.ProjectFileName != null && string.Equals(Path.GetFullPath(f.ProjectFileName), Path.GetFullPath(projectFileName), StringComparison.Ordinal));

        protected override void CreateProject(IWinFormsProjectWizard wizard)
        {
            var form = new TProjectForm();
            var fileName = form.GetProjectFileName(wizard);
            // The file name comes from the wizard before anything is created, so an open project
            // is never overwritten.
            if (FindOpen(fileName) != null)
            {
                form.Dispose();
                MessageBox.Show(MainForm, $"The project '{fileName}' is open. Please close it before creating it again.", "New Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var result = form.CreateProject(wizard);
            // A cancelled creation is dropped silently, while a failed one also shows its message.
            if (result.Status == OperationResultStatus.Cancel || result.Failed())
            {
                form.Dispose();
                if (result.Failed())
                    MessageBox.Show(MainForm, result.Message, "New Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Show(form);
            // Added only after the window is shown; the form's own file name wins over the
            // wizard's.
            MainForm.MruManager.Add(form.ProjectFileName ?? fileName);
        }

        protected override bool OpenProject(string projectFileName)
        {
            var open = FindOpen(projectFileName);
            // An open project is brought to the front and counts as opened, so the caller still
            // moves it to the top of the recent files.
            if (open != null)
            {
                open.Activate();
                return true;
            }
            var form = new TProjectForm();
            try
            {
                form.OpenProject(projectFileName);
            }
            catch (Exception e)
            {
                form.Dispose();
                MessageBox.Show(MainForm, $"The project '{projectFileName}' could not be opened.\n{e.Message}", "Open Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            Show(form);
            return true;
        }

        private void Show(TProjectForm form)
        {
            form.MdiParent = MainForm;
            form.Show();
        }

        protected override bool CloseProjects()
        {
            // Iterates the snapshot, so children leaving MdiChildren as they close don't disturb
            // the loop.
            foreach (var form in ProjectForms)
                form.Close();
            // A child that cancels its closing stays, which makes this false.
            return ProjectForms.Length == 0;
        }
    }
}
