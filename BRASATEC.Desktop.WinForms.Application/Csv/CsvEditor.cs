/*
 * A form that loads a CSV file into a grid, lets cells be edited, and writes the grid back to the
 * same file with the same culture. The Save button doubles as the unsaved-changes flag: a cell
 * edit enables it, and a successful load or save disables it. On closing, the flag decides whether
 * to ask about saving. LoadFile must run before saving, since it sets the file and culture that
 * SaveFile writes with.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Desktop.WinForms.Application.Csv
{
    /// <summary>Shows a CSV file (first record = column labels) in a grid, lets the user edit it and save it back.</summary>
    public class CsvEditor : Form
    {
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        /// <summary>
        /// Enabled means the grid has changes not yet written.
        /// </summary>
        private readonly ToolStripButton _save = new ToolStripButton("Save") { Enabled = false };
        private string _file;
        private CultureInfo _culture;

        public CsvEditor()
        {
            Size = new System.Drawing.Size(800, 560);
            var tools = new ToolStrip();
            tools.Items.Add(_save);
            Controls.Add(_grid);
            Controls.Add(tools);
            _grid.CellValueChanged += (s, e) => _save.Enabled = true;
            _save.Click += (s, e) => SaveFile();
        }

        /// <summary>Reads the file with the culture's list separator; false when cancelled. IO errors propagate.</summary>
        public bool LoadFile(string file, CultureInfo culture, CancellationToken token)
        {
            // The grid is cleared first. On cancellation it keeps the rows read so far, while the
            // file and culture stay those of the earlier load.
            _grid.Rows.Clear();
            _grid.Columns.Clear();
            using (var reader = new CsvFileReader(file, true, culture))
            {
                // With no labels, the columns come only from the records' widths.
                foreach (var label in reader.ColumnLabels ?? new string[0])
                    _grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = label, SortMode = DataGridViewColumnSortMode.NotSortable });
                string[] record;
                while ((record = reader.ReadRecord()) != null)
                {
                    if (token.IsCancellationRequested)
                        return false;
                    // A record wider than the header gets unlabelled columns: with 3 labels, a
                    // 5-field record adds 2 columns. Shorter records leave their trailing cells
                    // empty.
                    while (record.Length > _grid.Columns.Count)
                        _grid.Columns.Add(new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable });
                    // Adding a row to a grid with no columns throws, so empty records read before
                    // any column exists are skipped.
                    if (_grid.Columns.Count > 0)
                        _grid.Rows.Add(record.Cast<object>().ToArray());
                }
            }
            _file = file;
            _culture = culture;
            // A freshly loaded file counts as unchanged.
            _save.Enabled = false;
            Text = Path.GetFileName(file);
            return true;
        }

        private void SaveFile()
        {
            try
            {
                using (var writer = new CsvFileWriter(_file, _culture))
                {
                    // The header text goes first, so a reload gets the same labels. Unlabelled
                    // columns write empty labels.
                    writer.WriteRecord(_grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                    foreach (DataGridViewRow row in _grid.Rows)
                        writer.WriteRecord(row.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)));
                }
                // Reached only if every record was written, so a failed save leaves the changes
                // flagged.
                _save.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // No prompt when another handler already cancelled or nothing changed.
            if (e.Cancel || !_save.Enabled)
                return;
            var answer = MessageBox.Show(this, $"'{_file}' has changed. Would you like to save it?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Yes)
                SaveFile();
            // Closing stops if the user chose Cancel, or chose Yes but the save failed and left
            // the flag set.
            e.Cancel = answer == DialogResult.Cancel || _save.Enabled && answer == DialogResult.Yes;
        }
    }
}
