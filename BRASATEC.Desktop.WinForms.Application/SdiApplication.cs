/*
 * Runs one project at a time inside the main window's single project view, which does the actual
 * creating, opening and closing. The window title is refreshed whenever the program goes idle.
 * Closing the window, like closing projects, first lets the view keep its project open.
 */
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>A program with one project at a time, shown in the main window's project view.</summary>
    public abstract class SdiApplication<TApp, TSettingsIface, TSettings, TSettingsView, TProjectView>
        : WinFormsApplication<TApp, TSettingsIface, TSettings, TSettingsView, SdiMainForm>, IWinFormsSdiApplication
        where TApp : SdiApplication<TApp, TSettingsIface, TSettings, TSettingsView, TProjectView>, new()
        where TSettingsIface : class, IWinFormsApplicationSettings
        where TSettings : TSettingsIface, new()
        where TSettingsView : UserControl, IWinFormsAppSettingsView, new()
        where TProjectView : SdiProjectView, new()
    {
        protected override SdiMainForm CreateMainForm(MruManager mruManager)
        {
            var form = new SdiMainForm(mruManager, new TProjectView());
            // Refreshing on every idle moment keeps the title in step with the file name and its
            // dirty state without any event from the view.
            System.Windows.Forms.Application.Idle += (s, e) => ShowTitle(form);
            // If closing is already cancelled, the short-circuit skips the view's Close; otherwise
            // a Cancel from it keeps the window open.
            form.FormClosing += (s, e) => e.Cancel = e.Cancel || form.ProjectView.Close(UserInteraction) == DialogResult.Cancel;
            return form;
        }

        private void ShowTitle(SdiMainForm form)
        {
            var file = form.ProjectView.ProjectFileName;
            // For a changed file "plan.prj", the title is "plan.prj* - " plus Name. With no
            // project, it is Name alone.
            var title = file == null ? Name : $"{Path.GetFileName(file)}{(form.ProjectView.DirtyEvents?.IsDirty == true ? "*" : "")} - {Name}";
            // The title is only assigned when it differs, so idle passes don't reset it each time.
            if (form.Text != title)
                form.Text = title;
        }

        protected override void CreateProject(IWinFormsProjectWizard wizard)
        {
            var view = MainForm.ProjectView;
            // Only a project that was created enters the recent files, under the view's file name,
            // or else the wizard's.
            if (view.CreateProject(wizard, MainForm.Status, UserInteraction))
                MainForm.MruManager.Add(view.ProjectFileName ?? view.GetProjectFileName(wizard));
        }

        protected override bool OpenProject(string projectFileName) =>
            MainForm.ProjectView.OpenProject(projectFileName, MainForm.Status, UserInteraction);

        /// <summary>
        /// True unless the user kept the project open.
        /// </summary>
        protected override bool CloseProjects() => MainForm.ProjectView.Close(UserInteraction) != DialogResult.Cancel;
    }
}
