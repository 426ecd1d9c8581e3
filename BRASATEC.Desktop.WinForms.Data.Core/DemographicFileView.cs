/*
 * Shows the demographics file name of a DemographicDataToFileInfoAdapter read-only, with Browse to
 * pick a new file and Edit to hand the current one to the EditDemographicFile subscriber. ShowFile
 * refreshes the text and button states whenever the adapter's file name changes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Data.Core;

/// <summary>Shows the demographics file of a project (its Text as a description above) with Browse and Edit.</summary>
public class DemographicFileView : UserControl
{
    private readonly AutoWrapLabel _description = new() { Dock = DockStyle.Top };
    private readonly TextBox _file = new() { Dock = DockStyle.Fill, ReadOnly = true };
    private readonly Button _browse = new() { Text = "Browse...", Dock = DockStyle.Right };
    private readonly Button _edit = new() { Text = "Edit...", Dock = DockStyle.Right };
    private DemographicDataToFileInfoAdapter _adapter;
    private string _projectPath;

    public DemographicFileView()
    {
        var row = new Panel { Dock = DockStyle.Top, Height = 24 };
        // Edit, added last, docks rightmost with Browse to its left, and the file box fills the
        // rest.
        row.Controls.AddRange(new Control[] { _file, _browse, _edit });
        Controls.Add(row);
        // Added after the row, so it docks to the top first and sits above it.
        Controls.Add(_description);
        _browse.Click += Browse_Click;
        _edit.Click += (s, e) => EditDemographicFile?.Invoke(_adapter.FileName);
        ShowFile();
    }

    /// <summary>Raised with the file name when the user asks to edit the demographics file.</summary>
    public event Action<string> EditDemographicFile;

    public override string Text
    {
        get => _description.Text;
        // Hiding an empty description lets the row move up to the top.
        set { _description.Text = value; _description.Visible = !string.IsNullOrEmpty(value); }
    }

    /// <summary>Shows the adapter's file; <paramref name="projectPath"/> is where browsing starts.</summary>
    public void Initialize(DemographicDataToFileInfoAdapter adapter, string projectPath)
    {
        // Unhooks the previous adapter so a re-initialised view no longer follows the old
        // project's file.
        if (_adapter != null) { _adapter.FileNameChanged -= Adapter_FileNameChanged; }
        _adapter = adapter;
        _projectPath = projectPath;
        _adapter.FileNameChanged += Adapter_FileNameChanged;
        ShowFile();
    }

    private void Adapter_FileNameChanged(object sender, EventArgs e) => ShowFile();

    private void ShowFile()
    {
        string file = _adapter?.FileName ?? string.Empty;
        _file.Text = file;
        _browse.Enabled = _adapter != null;
        // Edit needs a file on disk; with no adapter the name is empty and Edit stays disabled.
        _edit.Enabled = File.Exists(file);
    }

    private void Browse_Click(object sender, EventArgs e)
    {
        // RestoreDirectory puts the process's current directory back after the dialog closes.
        using var dialog = new OpenFileDialog
        {
            Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*",
            InitialDirectory = _projectPath,
            RestoreDirectory = true
        };
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            _adapter.FileName = dialog.FileName;
            ShowFile();
        }
    }
}
