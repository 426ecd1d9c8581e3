using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Desktop.Analysis.LegacyHb;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.Analysis.Cbc;

/// <summary>Asks for a utilities file and a scale factor and writes the calibrated utilities (see <see cref="UtilityCalibration"/>).</summary>
public class UtilityCalibrateForm : Form
{
    private readonly FileBrowser _input = new() { Dock = DockStyle.Top, Height = 24, FileFilter = "Comma-separated values (*.csv)|*.csv" };
    private readonly TextBox _output = new() { Dock = DockStyle.Top };
    private readonly NumericUpDown _leading = new() { Dock = DockStyle.Top, Minimum = 1, Maximum = 100, Value = 2 };
    private readonly NumericUpDown _factor = new() { Dock = DockStyle.Top, DecimalPlaces = 3, Minimum = 0.001M, Maximum = 1000, Increment = 0.1M, Value = 1 };
    private Action<string> _report;

    public UtilityCalibrateForm()
    {
        Text = "Calibrate Utilities";
        ClientSize = new Size(520, 270);
        StartPosition = FormStartPosition.CenterParent;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        var page = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
        page.Controls.Add(_factor);
        page.Controls.Add(new Label { Text = "Scale factor:", Dock = DockStyle.Top, Height = 20 });
        page.Controls.Add(_leading);
        page.Controls.Add(new Label { Text = "Columns before the utilities (respondent, fit, ...):", Dock = DockStyle.Top, Height = 20 });
        page.Controls.Add(_output);
        page.Controls.Add(new Label { Text = "Output file:", Dock = DockStyle.Top, Height = 20 });
        page.Controls.Add(_input);
        page.Controls.Add(new Label { Text = "Utilities file (CSV with a header row):", Dock = DockStyle.Top, Height = 20 });
        var ok = new Button { Text = "Calibrate", Width = 80 };
        var close = new Button { Text = "Close", Width = 80, DialogResult = DialogResult.Cancel };
        var help = new Button { Text = "Help", Width = 80 };
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
        buttons.Controls.AddRange(new Control[] { help, close, ok });
        Controls.Add(page);
        Controls.Add(buttons);
        AcceptButton = ok;
        CancelButton = close;
        _input.FileNameChanged += f => _output.Text = f.Length > 0 ? Path.Combine(Path.GetDirectoryName(f) ?? string.Empty, Path.GetFileNameWithoutExtension(f) + "_calibrated.csv") : string.Empty;
        ok.Click += Calibrate_Click;
        help.Click += (s, e) => OnHelpRequested(new HelpEventArgs(MousePosition));
    }

    /// <summary>Browsing starts in <paramref name="folder"/>; <paramref name="report"/> receives the report.</summary>
    public void Initialize(string folder, Action<string> report)
    {
        _input.DefaultFolder = folder;
        _report = report;
    }

    private void Calibrate_Click(object sender, EventArgs e)
    {
        if (!_input.IsValid || _output.Text.Trim().Length == 0)
        {
            MessageBox.Show(this, "Please choose an existing utilities file and an output file.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        try
        {
            var report = UtilityCalibration.Calibrate(_input.FileName, _output.Text, (int)_leading.Value, (double)_factor.Value, CultureInfo.CurrentCulture);
            DialogResult = DialogResult.OK;
            _report?.Invoke(report);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, $"The utilities could not be calibrated: {ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
