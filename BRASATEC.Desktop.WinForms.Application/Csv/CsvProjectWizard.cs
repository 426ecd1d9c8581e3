using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application.Csv
{
    /// <summary>The start page of the CSV programs: open a recent or another project, or create one from a CSV data
    /// file (and, where <see cref="ShowDemographicsFile"/> is set, a demographics file).</summary>
    public class CsvProjectWizard : ProjectWizard
    {
        private readonly FileBrowser _dataFile = new FileBrowser { Width = 500, Height = 22, FileFilter = "Comma-separated values (*.csv)|*.csv" };
        private readonly Label _demographicsLabel = new Label { Text = "Demographics file (optional):", AutoSize = true, Visible = false };
        private readonly FileBrowser _demographicsFile = new FileBrowser { Width = 500, Height = 22, FileFilter = "Comma-separated values (*.csv)|*.csv", Visible = false };

        public CsvProjectWizard() : base("Create a new project from a CSV data file:", 500)
        {
            ClientSize = new Size(540, 340);
            AddCreateControls(_dataFile, _demographicsLabel, _demographicsFile);
            _dataFile.FileNameChanged += f => ChooseCreate();
        }

        /// <summary>Also asks for a demographics file.</summary>
        public bool ShowDemographicsFile
        {
            // Kept in a field: Visible reads false once the closed dialog is hidden.
            get => _showDemographics;
            set => _demographicsFile.Visible = _demographicsLabel.Visible = _showDemographics = value;
        }

        private bool _showDemographics;

        /// <summary>The CSV data file of the new project.</summary>
        public string DataFile => _dataFile.FileName;

        /// <summary>The demographics file of the new project; null when none was given.</summary>
        public string DemographicsFile => ShowDemographicsFile && _demographicsFile.FileName.Length > 0 ? _demographicsFile.FileName : null;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _dataFile.DefaultFolder = _demographicsFile.DefaultFolder = DefaultFolder;
        }

        protected override string CheckNewProject() =>
            !_dataFile.IsValid || DemographicsFile != null && !_demographicsFile.IsValid ? "Please choose an existing CSV data file." : null;
    }
}
