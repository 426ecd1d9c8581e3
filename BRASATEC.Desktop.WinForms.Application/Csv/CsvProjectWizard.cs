using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application.Csv
{
    /// <summary>The start page of the CSV programs: open a recent or another project, or create one from a CSV data
    /// file (and, where <see cref="ShowDemographicsFile"/> is set, a demographics file).</summary>
    public class CsvProjectWizard : Form, IWinFormsProjectWizard
    {
        private readonly RadioButton _openRecent = new RadioButton { Text = "Open a recent project:", AutoSize = true };
        private readonly ListBox _recent = new ListBox { Height = 100, Width = 500, HorizontalScrollbar = true };
        private readonly RadioButton _openOther = new RadioButton { Text = "Open another project...", AutoSize = true };
        private readonly RadioButton _create = new RadioButton { Text = "Create a new project from a CSV data file:", AutoSize = true };
        private readonly FileBrowser _dataFile = new FileBrowser { Width = 500, Height = 22, FileFilter = "Comma-separated values (*.csv)|*.csv" };
        private readonly Label _demographicsLabel = new Label { Text = "Demographics file (optional):", AutoSize = true, Visible = false };
        private readonly FileBrowser _demographicsFile = new FileBrowser { Width = 500, Height = 22, FileFilter = "Comma-separated values (*.csv)|*.csv", Visible = false };
        private readonly CheckBox _showOnStart = new CheckBox { Text = "Show this page when the program starts", AutoSize = true, Checked = true };
        private string[] _recentFiles = new string[0];

        public CsvProjectWizard()
        {
            Text = "Project Wizard";
            ClientSize = new Size(540, 340);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            var page = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10), WrapContents = false };
            page.Controls.AddRange(new Control[] { _openRecent, _recent, _openOther, _create, _dataFile, _demographicsLabel, _demographicsFile, _showOnStart });
            var ok = FormLayout.Button("OK", DialogResult.None);
            var cancel = FormLayout.Button("Cancel", DialogResult.Cancel);
            var help = FormLayout.Button("Help", DialogResult.None);
            Controls.Add(page);
            Controls.Add(FormLayout.ButtonRow(ok, cancel, help));
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) => Finish();
            help.Click += (s, e) => OnHelpRequested(new HelpEventArgs(MousePosition));
            _recent.SelectedIndexChanged += (s, e) => _openRecent.Checked = true;
            _dataFile.FileNameChanged += f => _create.Checked = true;
            _create.Checked = true;
        }

        public string ProjectFilter { get; set; } = string.Empty;
        public string DefaultFolder { get; set; } = string.Empty;

        public string[] RecentFiles
        {
            get => _recentFiles;
            set
            {
                _recentFiles = value ?? new string[0];
                _recent.Items.Clear();
                _recent.Items.AddRange(_recentFiles);
                _openRecent.Enabled = _recent.Enabled = _recentFiles.Length > 0;
                if (_recentFiles.Length > 0)
                {
                    _recent.SelectedIndex = 0;
                    _openRecent.Checked = true;
                }
            }
        }

        public StartupOption StartupOption
        {
            get => _showOnStart.Checked ? StartupOption.ShowPage : StartupOption.DoNotShowPage;
            set => _showOnStart.Checked = value == StartupOption.ShowPage;
        }

        /// <summary>Also asks for a demographics file.</summary>
        public bool ShowDemographicsFile
        {
            // Kept in a field: Visible reads false once the closed dialog is hidden.
            get => _showDemographics;
            set => _demographicsFile.Visible = _demographicsLabel.Visible = _showDemographics = value;
        }

        private bool _showDemographics;

        public string ProjectFile { get; private set; }

        /// <summary>The CSV data file of the new project.</summary>
        public string DataFile => _dataFile.FileName;

        /// <summary>The demographics file of the new project; null when none was given.</summary>
        public string DemographicsFile => ShowDemographicsFile && _demographicsFile.FileName.Length > 0 ? _demographicsFile.FileName : null;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _dataFile.DefaultFolder = _demographicsFile.DefaultFolder = DefaultFolder;
        }

        private void Finish()
        {
            ProjectFile = null;
            if (_openRecent.Checked && _recent.SelectedItem is string recent)
                ProjectFile = recent;
            else if (_openOther.Checked)
            {
                using (var dialog = new OpenFileDialog { Filter = ProjectFilter.TrimEnd('|'), InitialDirectory = DefaultFolder, Title = "Open Project" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    ProjectFile = dialog.FileName;
                }
            }
            else if (!_dataFile.IsValid || DemographicsFile != null && !_demographicsFile.IsValid)
            {
                MessageBox.Show(this, "Please choose an existing CSV data file.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
