/*
 * Edits the notes of one project, writing each change straight back to it.
 */
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Edits a project's notes; each change is written to the project.</summary>
    public class ProjectNotesView : UserControl
    {
        private readonly TextBox _notes = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, AcceptsReturn = true };
        private IProject _project;

        public ProjectNotesView()
        {
            var box = new GroupBox { Text = "Notes", Dock = DockStyle.Fill };
            box.Controls.Add(_notes);
            Controls.Add(box);
            // With no project set, edits stay in the box and go nowhere.
            _notes.TextChanged += (s, e) => _project?.SetNotes(_notes.Text);
        }

        public void Initialize(IProject project)
        {
            // Cleared first so that loading the text, which raises TextChanged, doesn't write the
            // old notes back or into the previous project. A null project shows an empty box.
            _project = null;
            _notes.Text = project?.GetNotes() ?? string.Empty;
            _project = project;
        }
    }
}
