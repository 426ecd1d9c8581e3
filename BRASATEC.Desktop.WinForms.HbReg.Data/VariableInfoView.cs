/*
 * Shows the variables in a list and, for the selected one, its label, type and category grid. Each
 * edit is written straight into the IVariableInfo given to Initialize. The _loading flag is raised
 * whenever the code itself fills the list, text box, combo box or grid, so the change events those
 * updates raise do not write the shown values back. Initialize must run before the user interacts,
 * because the event handlers read _varinfo. After a write, the variable's list line is rebuilt
 * from GetVariableInfoString; after an import, the whole list is rebuilt and the selection kept.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.HbReg.Data
{
    /// <summary>
    /// Defines the variables: each one's label and type, and the labels and values of its
    /// categories, which can also be imported from a category values file.
    /// </summary>
    public class VariableInfoView : UserControl
    {
        /// <summary>
        /// Every enum value in declaration order. The type combo gets one entry per value in the
        /// same order, so a combo index is also an index into this array.
        /// </summary>
        private static readonly HbRegVariableType[] Types = (HbRegVariableType[])Enum.GetValues(typeof(HbRegVariableType));
        private readonly ListBox _variables = new ListBox { Dock = DockStyle.Left, Width = 320, IntegralHeight = false };
        private readonly TextBox _label = new TextBox { Left = 90, Top = 6, Width = 300 };
        private readonly ComboBox _type = new ComboBox { Left = 90, Top = 34, Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly DataGridView _categories = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private IVariableInfo _varinfo;
        private CultureInfo _culture;
        private bool _loading;

        public VariableInfoView()
        {
            var tools = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            tools.Items.Add("Import Category Information...", null, Import_Click).ToolTipText = "Import category labels and values from a file";
            var details = new Panel { Dock = DockStyle.Top, Height = 64 };
            details.Controls.AddRange(new Control[]
            {
                new Label { Text = "Label:", Left = 6, Top = 9, Width = 80 }, _label,
                new Label { Text = "Type:", Left = 6, Top = 37, Width = 80 }, _type
            });
            // Same order as Types, which ShowVariable and the type handler rely on to translate
            // between a combo index and an enum value.
            _type.Items.AddRange(Types.Select(t => (object)t.ToDescription()).ToArray());
            _categories.Columns.Add("Label", "Category label");
            _categories.Columns.Add("Value", "Value");
            var right = new Panel { Dock = DockStyle.Fill };
            right.Controls.Add(_categories);
            right.Controls.Add(details);
            // WinForms docks from the last added control back to the first. So the toolbar takes
            // the top edge, then the list and splitter take the left side, and the right panel,
            // added first, fills what is left. Inside that panel the grid is added before the
            // details panel for the same reason.
            Controls.Add(right);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(_variables);
            Controls.Add(tools);

            _variables.SelectedIndexChanged += (s, e) => ShowVariable();
            // Validated fires when focus leaves the box, so a label is committed once per edit
            // rather than on every keystroke.
            _label.Validated += (s, e) => Edit(v => _varinfo.SetVariableLabel(v, _label.Text));
            _type.SelectedIndexChanged += (s, e) => Edit(v => _varinfo.SetVariableType(v, Types[_type.SelectedIndex]));
            _categories.CellValidating += Categories_CellValidating;
        }

        public void Initialize(IVariableInfo varinfo, CultureInfo culture)
        {
            _varinfo = varinfo;
            _culture = culture;
            // With no variables this selects index -1 (Math.Min(0, -1)), which leaves the details
            // empty and disabled.
            ShowVariables(0);
        }

        /// <summary>Sets the category labels and values that the file names for existing categories.</summary>
        private void ImportCategoryInfo(string fileName)
        {
            // Only categories the variable already has are asked for, so file entries beyond a
            // variable's category count are ignored, and categories the file lacks keep their
            // label and value. An exception from opening or querying goes up to Import_Click, and
            // any categories already set stay changed.
            ValuesFile values = ValuesFile.OpenFile(fileName, _culture);
            for (int v = 0; v < _varinfo.VariableCount; v++)
            {
                for (int c = 0; c < _varinfo.GetVariableCategoryCount(v); c++)
                {
                    string label = null;
                    double value = 0;
                    if (values.Query(v, c, ref label, ref value))
                    {
                        _varinfo.SetVariableCategoryLabel(v, c, label);
                        _varinfo.SetVariableCategoryValue(v, c, value);
                    }
                }
            }
            // Math.Max turns "no selection" (-1) into the first variable, so the list shows a
            // variable after the import.
            ShowVariables(Math.Max(_variables.SelectedIndex, 0));
        }

        private void ShowVariables(int selected)
        {
            // Raised while the items are replaced, so the selection changes caused by Clear and
            // Add do not reach ShowVariable.
            _loading = true;
            _variables.Items.Clear();
            for (int v = 0; v < _varinfo.VariableCount; v++)
            {
                _variables.Items.Add(_varinfo.GetVariableInfoString(v));
            }
            _loading = false;
            // The flag is cleared before this assignment so the selection change refreshes the
            // details. The explicit ShowVariable below covers an index that stays -1, which raises
            // no event. Example: with 5 variables and selected 7, the index becomes 4.
            _variables.SelectedIndex = Math.Min(selected, _variables.Items.Count - 1);
            ShowVariable();
        }

        private void ShowVariable()
        {
            if (_loading) { return; }
            // Setting the type combo raises its SelectedIndexChanged, and Edit ignores it while
            // the flag is up, so showing a variable never writes to it.
            _loading = true;
            int v = _variables.SelectedIndex;
            _label.Text = v < 0 ? "" : _varinfo.GetVariableLabel(v);
            _type.SelectedIndex = v < 0 ? -1 : Array.IndexOf(Types, _varinfo.GetVariableType(v));
            _categories.Rows.Clear();
            for (int c = 0; v >= 0 && c < _varinfo.GetVariableCategoryCount(v); c++)
            {
                // Values are formatted with the same culture that Categories_CellValidating parses
                // with, so an unchanged cell gives back the same number.
                _categories.Rows.Add(_varinfo.GetVariableCategoryLabel(v, c), _varinfo.GetVariableCategoryValue(v, c).ToString(_culture));
            }
            _label.Enabled = _type.Enabled = v >= 0;
            _loading = false;
        }

        /// <summary>Applies an edit to the selected variable and refreshes its line in the list.</summary>
        private void Edit(Action<int> edit)
        {
            int v = _variables.SelectedIndex;
            // Skipped while loading so programmatic updates are not written back; with no
            // selection there is no variable to edit.
            if (_loading || v < 0) { return; }
            edit(v);
            // The list line is replaced and reselected under the flag so ShowVariable does not
            // rebuild the details, in particular the category grid, while one of its cells is
            // still being validated.
            _loading = true;
            _variables.Items[v] = _varinfo.GetVariableInfoString(v);
            _variables.SelectedIndex = v;
            _loading = false;
        }

        private void Categories_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            string text = Convert.ToString(e.FormattedValue);
            // Column 0 is the label column and any other column is the value column. The row index
            // is used as the category index, matching the order in which ShowVariable added the
            // rows.
            if (e.ColumnIndex == 0)
            {
                Edit(v => _varinfo.SetVariableCategoryLabel(v, e.RowIndex, text));
            }
            else if (double.TryParse(text, NumberStyles.Float, _culture, out double value))
            {
                // The text reached here parsed with NumberStyles.Float in the view's culture,
                // which takes a sign, decimal point, exponent and surrounding spaces but no
                // thousands separators; with a German culture "1,5" gives 1.5.
                Edit(v => _varinfo.SetVariableCategoryValue(v, e.RowIndex, value));
            }
            else
            {
                // Cancelling keeps the grid in the cell with the text that did not parse, so no
                // value is written until it does.
                e.Cancel = true;
            }
        }

        private void Import_Click(object sender, EventArgs e)
        {
            using (var dlg = new ImportCategoryDataForm())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) { return; }
                try
                {
                    ImportCategoryInfo(dlg.ImportFile);
                }
                catch (Exception ex)
                {
                    // Import failures, such as a file that cannot be read, are shown as a message
                    // and the view stays usable.
                    MessageBox.Show(ex.Message, "Import Category Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}
