using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Settings every WinForms program keeps.</summary>
    public interface IWinFormsApplicationSettings : IApplicationSettings
    {
        bool Load();
        bool Save();
        VersionCheckOptions UpdateCheckOption { get; set; }
        IFormStateManager FormStateManager { get; }
        string ProjectFolder { get; set; }
        string[] MostRecentlyUsed { get; set; }
        StartupOption StartupOption { get; set; }
        Font DataEditorFont { get; set; }
    }

    /// <summary>The program's page of the preferences dialog.</summary>
    public interface IWinFormsAppSettingsView
    {
        /// <summary>Copies the controls' state back into the settings.</summary>
        void Save();
    }

    /// <summary>Program-specific commands added to the main menu.</summary>
    public interface IWinFormsMdiAppAdditionalMenuItems
    {
        void AddTo(MenuStrip menuStrip);
    }

    public interface IWinFormsMdiApplication
    {
        void ShowHelpTopic(string topic, Control owner);
    }

    public interface IWinFormsSdiApplication
    {
        void ShowHelpTopic(string topic, Control owner);
    }

    /// <summary>An MDI child window holding one project.</summary>
    public interface IWinFormsMdiProjectForm
    {
        /// <summary>Null while no project is attached.</summary>
        string ProjectFileName { get; }

        /// <summary>The file the project the wizard describes would be created in.</summary>
        string GetProjectFileName(IWinFormsProjectWizard wizard);

        OperationResult CreateProject(IWinFormsProjectWizard wizard);

        /// <summary>Throws when the project cannot be opened.</summary>
        void OpenProject(string projectFileName);
    }

    /// <summary>The start page: opens an existing project or collects what a new one is made from.</summary>
    public interface IWinFormsProjectWizard : IWin32Window, System.IDisposable
    {
        string ProjectFilter { get; set; }
        StartupOption StartupOption { get; set; }

        /// <summary>The existing project the user chose to open; null when a new project is to be created.</summary>
        string ProjectFile { get; }

        DialogResult ShowDialog(IWin32Window owner);
    }
}
