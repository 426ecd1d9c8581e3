/*
 * A drop-down of every specific culture, sorted by display name, above a label that shows how the
 * chosen culture writes a sample CSV line. The label is refreshed on each selection change and
 * whenever CurrentCulture is set in code.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application.Csv
{
    /// <summary>Picks the locale CSV files are read and written with; shows its list separator and decimal sign.</summary>
    public class CsvCulturePicker : UserControl
    {
        private readonly ComboBox _cultures = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "DisplayName" };
        private readonly Label _sample = new Label { Dock = DockStyle.Top, Height = 24 };

        public CsvCulturePicker()
        {
            Height = 60;
            _cultures.Items.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures).OrderBy(c => c.DisplayName).Cast<object>().ToArray());
            Controls.Add(_sample);
            Controls.Add(_cultures);
            _cultures.SelectedIndexChanged += (s, e) => ShowSample();
        }

        /// <summary>The chosen locale; null when none is chosen.</summary>
        public CultureInfo CurrentCulture
        {
            get => _cultures.SelectedItem as CultureInfo;
            set
            {
                // A culture missing from the list, such as a neutral one, is put first so it can
                // still be selected.
                if (value != null && !_cultures.Items.Contains(value))
                    _cultures.Items.Insert(0, value);
                _cultures.SelectedItem = value;
                // Called explicitly because selecting the already-selected item raises no
                // SelectedIndexChanged.
                ShowSample();
            }
        }

        private void ShowSample()
        {
            var c = CurrentCulture;
            // For a culture with ';' as list separator and ',' as decimal sign, the sample ends
            // with "1,5;2,25".
            _sample.Text = c == null ? string.Empty
                : $"Values separated by '{c.TextInfo.ListSeparator}', decimal sign '{c.NumberFormat.NumberDecimalSeparator}': 1{c.NumberFormat.NumberDecimalSeparator}5{c.TextInfo.ListSeparator}2{c.NumberFormat.NumberDecimalSeparator}25";
        }
    }
}
