/*
 * Collects a CSV file of estimated draws or utilities and an output path, runs DrawTying over it
 * with the project's attributes and constraints, and passes a text report to a callback.
 * Initialize must run before Act, because Act builds the DrawTying from the model, none flag and
 * constraints stored there. The radio buttons choose whether the utility columns hold one utility
 * per level or effects- or dummy-coded parameters. Subclasses can override TieFile to read another
 * file layout.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Analysis.LegacyHb;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Data.Cbc;

namespace BRASATEC.Desktop.WinForms.Analysis.Cbc;

/// <summary>Imposes the project's constraints on a file of estimated draws (or utilities) by tying, see <see cref="DrawTying"/>.</summary>
public class TieDrawsForm : FileToolForm
{
    private readonly FileBrowser _input = new() { Dock = DockStyle.Top, Height = 24, FileFilter = "Comma-separated values (*.csv)|*.csv" };
    private readonly TextBox _output = new() { Dock = DockStyle.Top };
    private readonly RadioButton _levels = new() { Text = "A utility per level", AutoSize = true, Checked = true };
    private readonly RadioButton _effects = new() { Text = "Effects-coded parameters", AutoSize = true };
    private readonly RadioButton _dummy = new() { Text = "Dummy-coded parameters", AutoSize = true };
    private IAttributeModel _model;
    private bool _includeNone;
    private IConstraintInfo _constraints;
    private Action<string> _report;
    private CultureInfo _culture = CultureInfo.CurrentCulture;

    public TieDrawsForm() : this("Tie Draws", "File of draws or utilities (CSV, utilities in the last columns):") { }

    /// <summary>
    /// When coded is true the per-level choice is hidden and effects coding starts checked, so the
    /// form only offers coded parameters.
    /// </summary>
    protected TieDrawsForm(string title, string inputText, bool coded = false) : base(title, new Size(520, 210), "Tie Draws")
    {
        _levels.Visible = !coded;
        _effects.Checked = coded;
        var coding = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 28 };
        coding.Controls.AddRange(new Control[] { _levels, _effects, _dummy });
        AddField(null, coding);
        AddField("Output file:", _output);
        AddField(inputText, _input);
        // Proposes an output beside the input, e.g. C:\d\draws.csv gives C:\d\draws_tied.csv; an
        // empty file name clears the output box.
        _input.FileNameChanged += f => _output.Text = f.Length > 0 ? Path.Combine(Path.GetDirectoryName(f) ?? string.Empty, Path.GetFileNameWithoutExtension(f) + "_tied.csv") : string.Empty;
    }

    /// <summary>The attributes and constraints of the project; <paramref name="report"/> receives the report.</summary>
    public void Initialize(IAttributeModel model, bool includeNone, IConstraintInfo constraints, Action<string> report, CultureInfo culture)
    {
        _model = model;
        _includeNone = includeNone;
        _constraints = constraints;
        _report = report;
        // A null culture falls back to the current culture, which is also the default before
        // Initialize.
        _culture = culture ?? CultureInfo.CurrentCulture;
    }

    /// <summary>Ties the draws of <paramref name="input"/> into <paramref name="output"/>.</summary>
    protected virtual void TieFile(DrawTying tying, string input, string output, CultureInfo culture, bool dummyCoding) =>
        tying.TieCsvFile(input, output, culture, !_levels.Checked, dummyCoding);

    protected override void Act()
    {
        // A missing constraint set counts as zero constraints, and that check comes before the
        // file checks, so without constraints no file is needed.
        string error = (_constraints?.ConstraintCount ?? 0) == 0 ? "The project has no constraints to impose."
            : !_input.IsValid || _output.Text.Trim().Length == 0 ? "Please choose an existing input file and an output file." : null;
        if (error != null)
        {
            MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        try
        {
            Cursor = Cursors.WaitCursor;
            // A new DrawTying per run starts Rows, TiedRows and TieCounts at zero, so repeated
            // runs never add up.
            var tying = new DrawTying(_model, _includeNone, _constraints);
            // The base TieFile treats anything but the per-level choice as coded input, and
            // dummyCoding is true only for the dummy choice.
            TieFile(tying, _input.FileName, _output.Text, _culture, _dummy.Checked);
            var report = new StringBuilder();
            report.AppendLine($"Input file: {_input.FileName}").AppendLine($"Output file: {_output.Text}").AppendLine();
            report.AppendLine($"{tying.Rows} utility vectors were read; {tying.TiedRows} of them were tied.").AppendLine();
            report.AppendLine("Ties per constraint:");
            // TieCounts holds one entry per constraint index, so i is also the index that Describe
            // expects.
            for (int i = 0; i < tying.TieCounts.Length; i++)
            {
                report.AppendLine($"  {ConstraintView.Describe(_model, _constraints, i)}: {tying.TieCounts[i]}");
            }
            // DialogResult is set only after tying succeeded; after an exception the form stays
            // open with a warning.
            DialogResult = DialogResult.OK;
            _report?.Invoke(report.ToString());
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, $"The draws could not be tied: {ex.Message}", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        finally
        {
            // Runs on success and failure alike, so the wait cursor never stays.
            Cursor = Cursors.Default;
        }
    }
}
