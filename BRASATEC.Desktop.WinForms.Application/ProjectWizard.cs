/*
 * Shared start page of the project wizards: the user picks a recent file, browses for another, or
 * creates a new project from controls that a subclass adds. OK doesn't close the dialog by itself;
 * Finish checks the choice, fills ProjectFile, and sets DialogResult to OK only when the choice
 * can go ahead. The caller then reads ProjectFile to decide between opening and creating.
 */
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>The start page the project wizards share: open a recent or another project, or create a new one from
    /// the controls the wizard adds.</summary>
    public abstract class ProjectWizard : Form, IWinFormsProjectWizard
    {
        private readonly FlowLayoutPanel _page = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10), WrapContents = false };
        private readonly RadioButton _openRecent = new RadioButton { Text = "Open a recent project:", AutoSize = true };
        private readonly ListBox _recent = new ListBox { Height = 90, HorizontalScrollbar = true };
        private readonly RadioButton _openOther = new RadioButton { Text = "Open another project...", AutoSize = true };
        /// <summary>
        /// Its text comes from the subclass through the constructor.
        /// </summary>
        private readonly RadioButton _create = new RadioButton { AutoSize = true };
        private readonly CheckBox _showOnStart = new CheckBox { Text = "Show this page when the program starts", AutoSize = true, Checked = true };
        private string[] _recentFiles = new string[0];

        protected ProjectWizard(string createText, int width)
        {
            Text = "Project Wizard";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            _create.Text = createText;
            _recent.Width = width;
            // All three radio buttons share this panel, so checking one unchecks the others.
            _page.Controls.AddRange(new Control[] { _openRecent, _recent, _openOther, _create, _showOnStart });
            // OK has no dialog result of its own, so the window stays open until Finish accepts
            // the choice.
            var ok = FormLayout.Button("OK", DialogResult.None);
            var cancel = FormLayout.Button("Cancel", DialogResult.Cancel);
            var help = FormLayout.Button("Help", DialogResult.None);
            Controls.Add(_page);
            Controls.Add(FormLayout.ButtonRow(ok, cancel, help));
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) => Finish();
            // Help raises HelpRequested on the wizard, as pressing F1 would.
            help.Click += (s, e) => OnHelpRequested(new HelpEventArgs(MousePosition));
            // Picking a recent file switches the choice to opening it.
            _recent.SelectedIndexChanged += (s, e) => _openRecent.Checked = true;
            // Creating is the default choice until recent files are supplied.
            _create.Checked = true;
        }

        public string ProjectFilter { get; set; } = string.Empty;
        public string DefaultFolder { get; set; } = string.Empty;

        public string[] RecentFiles
        {
            get => _recentFiles;
            set
            {
                // Null becomes an empty list. Without recent files, that choice and its list are
                // disabled and creating stays chosen.
                _recentFiles = value ?? new string[0];
                _recent.Items.Clear();
                _recent.Items.AddRange(_recentFiles);
                _openRecent.Enabled = _recent.Enabled = _recentFiles.Length > 0;
                if (_recentFiles.Length > 0)
                {
                    // With recent files, the newest is selected and opening it becomes the choice.
                    _recent.SelectedIndex = 0;
                    _openRecent.Checked = true;
                }
            }
        }

        public StartupOption StartupOption
        {
            // Maps the checkbox to the two startup options: checked shows the page, unchecked does
            // not.
            get => _showOnStart.Checked ? StartupOption.ShowPage : StartupOption.DoNotShowPage;
            set => _showOnStart.Checked = value == StartupOption.ShowPage;
        }

        /// <summary>The project to open; null when the user creates a new one.</summary>
        public string ProjectFile { get; private set; }

        /// <summary>Puts the wizard's own controls for a new project below the create choice.</summary>
        protected void AddCreateControls(params Control[] controls)
        {
            _page.Controls.AddRange(controls);
            // The new controls land after the create choice, and the checkbox is moved back to the
            // end so it stays last.
            _page.Controls.SetChildIndex(_showOnStart, _page.Controls.Count - 1);
        }

        /// <summary>Makes "create a new project" the user's choice.</summary>
        protected void ChooseCreate() => _create.Checked = true;

        /// <summary>Why the new project cannot be created from what was entered; null when it can.</summary>
        protected abstract string CheckNewProject();

        private void Finish()
        {
            // Reset first so a path from an earlier attempt doesn't remain.
            ProjectFile = null;
            if (_openRecent.Checked && _recent.SelectedItem is string recent)
                ProjectFile = recent;
            else if (_openOther.Checked)
            {
                // Trailing bars are trimmed from the filter, so "Projects|*.prj|" becomes
                // "Projects|*.prj".
                using (var dialog = new OpenFileDialog { Filter = ProjectFilter.TrimEnd('|'), InitialDirectory = DefaultFolder, Title = "Open Project" })
                {
                    // Cancelling the file dialog leaves the wizard open with no result.
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    ProjectFile = dialog.FileName;
                }
            }
            else if (CheckNewProject() is string error)
            {
                // The subclass's reason is shown and the wizard stays open for a correction.
                MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
