/*
 * Shows each respondent filter as a row of variable label, comparison symbol and number, and turns
 * the editor row at the bottom into add and remove calls on an IRespondentFilterInfo. Initialize
 * stores the demographics adapter and the filter store. After every change RefreshFilters rebuilds
 * both the variable choices and the list from those two sources instead of editing rows in place.
 * SetButtons runs after each rebuild, on each selection change and when ReadOnly is set, so the
 * buttons follow the current state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;

namespace BRASATEC.Desktop.WinForms.Data.Core;

/// <summary>Lists a project's respondent filters and lets the user add and remove them.</summary>
public class RespondentFilterView : UserControl
{
    /// <summary>
    /// Pairs each comparator with its display symbol; the constructor fills the comparison combo in
    /// this order, so Add_Click can use a combo index directly as an index into this array.
    /// </summary>
    private static readonly (RespondentFilterComparator Value, string Text)[] Comparators =
    {
        (RespondentFilterComparator.Equal, "="), (RespondentFilterComparator.NotEqual, "<>"),
        (RespondentFilterComparator.GreaterThan, ">"), (RespondentFilterComparator.LessThan, "<"),
        (RespondentFilterComparator.GreaterThanOrEqual, ">="), (RespondentFilterComparator.LessThanOrEqual, "<=")
    };

    private readonly ListView _list = new() { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
    private readonly ComboBox _variable = new() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
    private readonly ComboBox _comparator = new() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 50 };
    private readonly TextBox _value = new() { Width = 80 };
    private readonly Button _add = new() { Text = "Add", Width = 60 };
    private readonly Button _remove = new() { Text = "Remove", Width = 70 };
    private DemographicVariableInfoAdapter _variables;
    private IRespondentFilterInfo _filters;
    private bool _readOnly;

    public RespondentFilterView()
    {
        _list.Columns.Add("Variable", 200);
        _list.Columns.Add("Comparison", 80);
        _list.Columns.Add("Value", 80);
        _comparator.Items.AddRange(Comparators.Select(c => (object)c.Text).ToArray());
        _comparator.SelectedIndex = 0;
        var editor = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30 };
        editor.Controls.AddRange(new Control[] { _variable, _comparator, _value, _add, _remove });
        Controls.Add(_list);
        Controls.Add(editor);
        _add.Click += Add_Click;
        _remove.Click += Remove_Click;
        _list.SelectedIndexChanged += (s, e) => SetButtons();
    }

    /// <summary>When true the filters are shown but cannot be changed.</summary>
    public bool ReadOnly { get => _readOnly; set { _readOnly = value; SetButtons(); } }

    public void Initialize(DemographicVariableInfoAdapter demographics, IRespondentFilterInfo filters)
    {
        _variables = demographics;
        _filters = filters;
        RefreshFilters();
    }

    /// <summary>Reloads the variable choices and the filter list, e.g. after the demographics file changed.</summary>
    public void RefreshFilters()
    {
        _variable.Items.Clear();
        // With no adapter the count is zero, so the variable combo stays empty and SetButtons
        // keeps Add disabled.
        int count = _variables?.VariableCount ?? 0;
        for (int i = 0; i < count; i++) { _variable.Items.Add(_variables.GetVariableLabel(i)); }
        if (count > 0) { _variable.SelectedIndex = 0; }

        _list.BeginUpdate();
        _list.Items.Clear();
        // Each filter is read through ref arguments seeded with defaults; a variable index outside
        // the adapter's range, e.g. 7 when only 5 variables exist, is shown as "(variable 7)"
        // instead of a label.
        for (int i = 0; i < (_filters?.FilterCount ?? 0); i++)
        {
            int variable = 0;
            var comparator = RespondentFilterComparator.Equal;
            double value = 0;
            _filters.GetRespondentFilter(i, ref variable, ref comparator, ref value);
            string label = variable >= 0 && variable < count ? _variables.GetVariableLabel(variable) : $"(variable {variable})";
            _list.Items.Add(new ListViewItem(new[] { label, Comparators.First(c => c.Value == comparator).Text, value.ToString(CultureInfo.CurrentCulture) }));
        }
        _list.EndUpdate();
        SetButtons();
    }

    private void SetButtons()
    {
        // Add needs a filter store and at least one variable, Remove needs a store and a selected
        // row, and ReadOnly disables both.
        _add.Enabled = !_readOnly && _filters != null && _variable.Items.Count > 0;
        _remove.Enabled = !_readOnly && _filters != null && _list.SelectedIndices.Count > 0;
    }

    private void Add_Click(object sender, EventArgs e)
    {
        // The number is parsed in the current culture, so "1,5" means one and a half where the
        // comma is the decimal separator; text that does not parse shows a message and adds
        // nothing.
        if (!double.TryParse(_value.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
        {
            MessageBox.Show(this, "Please enter a number to compare with.", "Respondent filter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The combo index is passed as the variable index because RefreshFilters adds the labels
        // in variable index order.
        _filters.AddRespondentFilter(_variable.SelectedIndex, Comparators[_comparator.SelectedIndex].Value, value);
        RefreshFilters();
    }

    private void Remove_Click(object sender, EventArgs e)
    {
        // Rows are removed from the highest index down, so lower selected indices still point at
        // their rows; removing rows 1 and 3 in ascending order would take the row that was at 4.
        foreach (int i in _list.SelectedIndices.Cast<int>().OrderByDescending(i => i)) { _filters.RemoveRespondentFilter(i); }
        RefreshFilters();
    }
}
