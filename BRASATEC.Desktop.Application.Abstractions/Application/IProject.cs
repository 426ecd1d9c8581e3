namespace BRASATEC.Desktop.Application.Abstractions
{
    /// <summary>A project stored in one file.</summary>
    public interface IProject
    {
        string GetProjectFileName();

        /// <summary>Directory of the project file.</summary>
        string GetProjectPath();

        string GetNotes();

        /// <summary>Sets the notes; returns whether the project is dirty.</summary>
        bool SetNotes(string notes);

        /// <summary>False when the user declines to save, null on cancel, true when saved or nothing needed saving.</summary>
        bool? Save(IUserInteraction userInteraction = null);

        /// <summary>Saves under a new file name; returns whether the project is still dirty.</summary>
        bool SaveAs(string newProjectFile);
    }
}
