using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.Data.Cbc;

/// <summary>Dialog asking for a CHO file and an output file, then converting one into the other.</summary>
public abstract class ChoConverterForm : FileToolForm
{
    private readonly FileBrowser _input = new() { Dock = DockStyle.Top, Height = 24, FileFilter = "Choice files (*.cho)|*.cho" };
    private readonly TextBox _output = new() { Dock = DockStyle.Fill };
    private readonly string _extension;

    protected ChoConverterForm(string title, string extension) : base(title, new Size(520, 170), "Convert")
    {
        _extension = extension;
        var browse = new Button { Text = "Browse...", Dock = DockStyle.Right, Width = 80 };
        var outputRow = new Panel { Dock = DockStyle.Top, Height = 24 };
        outputRow.Controls.Add(_output);
        outputRow.Controls.Add(browse);
        AddField($"Output file (*{extension}):", outputRow);
        AddField("CHO file to convert:", _input);
        _input.FileNameChanged += f => _output.Text = f.Length > 0 ? Path.ChangeExtension(f, extension) : string.Empty;
        browse.Click += Browse_Click;
    }

    /// <summary>Raised with the conversion report.</summary>
    public event Action<string> ReportToUser;

    public string DefaultFolder { get => _input.DefaultFolder; set => _input.DefaultFolder = value; }

    public CultureInfo CurrentCulture { get; set; } = CultureInfo.CurrentCulture;

    /// <summary>Converts <paramref name="choFile"/> into <paramref name="outputFile"/> and returns the report.</summary>
    protected abstract string Convert(string choFile, string outputFile);

    private void Browse_Click(object sender, EventArgs e)
    {
        using var dialog = new SaveFileDialog { Filter = $"*{_extension}|*{_extension}", DefaultExt = _extension, FileName = _output.Text, InitialDirectory = DefaultFolder };
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            _output.Text = dialog.FileName;
        }
    }

    protected override void Act()
    {
        if (!_input.IsValid || _output.Text.Trim().Length == 0)
        {
            MessageBox.Show(this, "Please choose an existing CHO file and an output file.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        if (string.Equals(Path.GetFullPath(_input.FileName), Path.GetFullPath(_output.Text), StringComparison.OrdinalIgnoreCase) ||
            File.Exists(_output.Text) && MessageBox.Show(this, $"'{_output.Text}' exists.  Would you like to replace it?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        {
            return;
        }
        try
        {
            Cursor = Cursors.WaitCursor;
            var report = Convert(_input.FileName, _output.Text);
            DialogResult = DialogResult.OK;
            ReportToUser?.Invoke(report);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, $"The file could not be converted: {ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }
}
