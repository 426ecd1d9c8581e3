/*
 * Asks for a utilities CSV, the number of leading columns that are not utilities, and a scale
 * factor. It then calls UtilityCalibration.Calibrate, which copies the leading columns, multiplies
 * each utility by the factor, and returns a report. Initialize sets the folder where browsing
 * starts and the callback that receives the report.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Desktop.Analysis.LegacyHb;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Data.Cbc;

namespace BRASATEC.Desktop.WinForms.Analysis.Cbc;

/// <summary>Asks for a utilities file and a scale factor and writes the calibrated utilities (see <see cref="UtilityCalibration"/>).</summary>
public class UtilityCalibrateForm : FileToolForm
{
    private readonly FileBrowser _input = new() { Dock = DockStyle.Top, Height = 24, FileFilter = "Comma-separated values (*.csv)|*.csv" };
    private readonly TextBox _output = new() { Dock = DockStyle.Top };
    /// <summary>
    /// Between 1 and 100 leading columns, 2 by default, e.g. respondent and fit.
    /// </summary>
    private readonly NumericUpDown _leading = new() { Dock = DockStyle.Top, Minimum = 1, Maximum = 100, Value = 2 };
    /// <summary>
    /// The factor runs from 0.001 to 1000 with three decimals, so it is never zero or negative.
    /// </summary>
    private readonly NumericUpDown _factor = new() { Dock = DockStyle.Top, DecimalPlaces = 3, Minimum = 0.001M, Maximum = 1000, Increment = 0.1M, Value = 1 };
    private Action<string> _report;

    public UtilityCalibrateForm() : base("Calibrate Utilities", new Size(520, 270), "Calibrate")
    {
        AddField("Scale factor:", _factor);
        AddField("Columns before the utilities (respondent, fit, ...):", _leading);
        AddField("Output file:", _output);
        AddField("Utilities file (CSV with a header row):", _input);
        // E.g. utils.csv proposes utils_calibrated.csv in the same folder.
        _input.FileNameChanged += f => _output.Text = f.Length > 0 ? Path.Combine(Path.GetDirectoryName(f) ?? string.Empty, Path.GetFileNameWithoutExtension(f) + "_calibrated.csv") : string.Empty;
    }

    /// <summary>Browsing starts in <paramref name="folder"/>; <paramref name="report"/> receives the report.</summary>
    public void Initialize(string folder, Action<string> report)
    {
        _input.DefaultFolder = folder;
        _report = report;
    }

    protected override void Act()
    {
        if (!_input.IsValid || _output.Text.Trim().Length == 0)
        {
            MessageBox.Show(this, "Please choose an existing utilities file and an output file.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        try
        {
            // The decimal control values are cast to int and double; the file is read and written
            // with the current culture.
            var report = UtilityCalibration.Calibrate(_input.FileName, _output.Text, (int)_leading.Value, (double)_factor.Value, CultureInfo.CurrentCulture);
            DialogResult = DialogResult.OK;
            // The report goes to the callback only after calibration succeeded.
            _report?.Invoke(report);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, $"The utilities could not be calibrated: {ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
