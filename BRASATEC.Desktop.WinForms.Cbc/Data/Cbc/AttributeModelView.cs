using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Conjoint.Attributes;
using BRASATEC.Extensions.Core;
using Prism.Events;

namespace BRASATEC.Desktop.WinForms.Data.Cbc;

/// <summary>Edits an attribute model: attribute labels and codings, level labels and values, and interactions.
/// Each edit publishes its attribute event so the project marks itself changed.</summary>
public class AttributeModelView : UserControl
{
    private readonly DataGridView _attributes = Grid();
    private readonly DataGridView _levels = Grid();
    private readonly ListBox _interactions = new() { Dock = DockStyle.Fill, IntegralHeight = false };
    private readonly ComboBox _interaction1 = new() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
    private readonly ComboBox _interaction2 = new() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
    private readonly Button _addInteraction = new() { Text = "Add", Width = 60 };
    private readonly Button _removeInteraction = new() { Text = "Remove", Width = 70 };
    private readonly GroupBox _interactionGroup = new() { Text = "Interactions", Dock = DockStyle.Bottom, Height = 150 };
    private readonly ToolStrip _tools = new() { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
    private readonly DataGridViewComboBoxColumn _coding = new() { HeaderText = "Coding", Width = 220, DisplayStyleForCurrentCellOnly = true };
    private IAttributeModel _model;
    private AttributeCodingMethod[] _codings = new AttributeCodingMethod[0];
    private IEventAggregator _events;
    private bool _filling;
    private bool _readOnly;

    public AttributeModelView()
    {
        _attributes.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Attribute", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
        _attributes.Columns.Add(_coding);
        _attributes.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Levels", Width = 60, ReadOnly = true });
        _levels.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Level", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
        _levels.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Value", Width = 80 });
        var split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 120 };
        split.Panel1.Controls.Add(_attributes);
        split.Panel2.Controls.Add(_levels);
        var addRow = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30 };
        addRow.Controls.AddRange(new Control[] { _interaction1, new Label { Text = "with", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, _interaction2, _addInteraction, _removeInteraction });
        _interactionGroup.Controls.Add(_interactions);
        _interactionGroup.Controls.Add(addRow);
        Controls.Add(split);
        Controls.Add(_interactionGroup);
        Controls.Add(_tools);
        _attributes.SelectionChanged += (s, e) => ShowLevels();
        _attributes.CellValueChanged += (s, e) => AttributeChanged(e.RowIndex, e.ColumnIndex, _attributes.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
        _attributes.CurrentCellDirtyStateChanged += (s, e) =>
        {
            // A coding choice is taken at once (Mono raises CellValueChanged only when the cell is left).
            if (_attributes.IsCurrentCellDirty && _attributes.CurrentCell.ColumnIndex == 1)
                AttributeChanged(_attributes.CurrentCell.RowIndex, 1, _attributes.CurrentCell.EditedFormattedValue);
        };
        _levels.CellValueChanged += Levels_CellValueChanged;
        _addInteraction.Click += AddInteraction_Click;
        _removeInteraction.Click += RemoveInteraction_Click;
        _interactions.SelectedIndexChanged += (s, e) => SetInteractionButtons();
    }

    [DefaultValue(true)] public bool AllowAttributeLabelEditing { get; set; } = true;
    [DefaultValue(true)] public bool AllowLevelLabelEditing { get; set; } = true;
    [DefaultValue(true)] public bool AllowLevelValueEditing { get; set; } = true;
    [DefaultValue(true)] public bool ShowCodingMethods { get => _coding.Visible; set => _coding.Visible = value; }
    [DefaultValue(true)] public bool ShowInteractions { get => _interactionGroup.Visible; set => _interactionGroup.Visible = value; }

    /// <summary>The model has no rank orders to show; kept for the designer.</summary>
    [DefaultValue(false)] public bool ShowRankOrders { get; set; }

    [DefaultValue(false)]
    public bool ReadOnly
    {
        get => _readOnly;
        set { _readOnly = value; SetEditing(); }
    }

    /// <summary>Shows <paramref name="model"/> offering <paramref name="codings"/>; <paramref name="menuItems"/> and an
    /// import command (raising <paramref name="importLevels"/>) go on the tool bar.</summary>
    public void Initialize(IAttributeModel model, AttributeCodingMethod[] codings, ToolStripItem[] menuItems, EventHandler importLevels, IEventAggregator eventAggregator)
    {
        _codings = codings ?? new AttributeCodingMethod[0];
        _events = eventAggregator;
        _coding.Items.Clear();
        _coding.Items.AddRange(_codings.Select(c => (object)CodingText(c)).ToArray());
        _tools.Items.Clear();
        if (importLevels != null)
        {
            _tools.Items.Add(new ToolStripButton("Import level labels and values...", null, importLevels));
        }
        if (menuItems != null)
        {
            _tools.Items.AddRange(menuItems);
        }
        RefreshDisplay(model);
    }

    /// <summary>Shows <paramref name="model"/> afresh.</summary>
    public void RefreshDisplay(IAttributeModel model)
    {
        _model = model;
        _filling = true;
        _attributes.Rows.Clear();
        for (int a = 0; a < (_model?.Count ?? 0); a++)
        {
            var coding = _model.AttributeCodingMethods.TryGetValue(a, out var c) ? c : AttributeCodingMethod.PartWorth;
            if (!_codings.Contains(coding))
            {
                _coding.Items.Add(CodingText(coding));
            }
            _attributes.Rows.Add(_model[a].Label, CodingText(coding), _model[a].Count);
        }
        _filling = false;
        FillInteractions();
        SetEditing();
        ShowLevels();
    }

    private static string CodingText(AttributeCodingMethod coding) => coding.ToDescription();

    private static DataGridView Grid() => new()
    {
        Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
        SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
    };

    private int SelectedAttribute => _attributes.CurrentRow?.Index ?? -1;

    private void SetEditing()
    {
        _attributes.Columns[0].ReadOnly = _readOnly || !AllowAttributeLabelEditing;
        _coding.ReadOnly = _readOnly;
        _levels.Columns[0].ReadOnly = _readOnly || !AllowLevelLabelEditing;
        _levels.Columns[1].ReadOnly = _readOnly || !AllowLevelValueEditing;
        _tools.Enabled = !_readOnly;
        SetInteractionButtons();
    }

    private void SetInteractionButtons()
    {
        _addInteraction.Enabled = !_readOnly && (_model?.Count ?? 0) > 1;
        _removeInteraction.Enabled = !_readOnly && _interactions.SelectedIndex >= 0;
    }

    private void ShowLevels()
    {
        if (Disposing || _levels.IsDisposed)
            return;
        _filling = true;
        _levels.Rows.Clear();
        int a = SelectedAttribute;
        if (_model != null && a >= 0 && a < _model.Count)
        {
            foreach (var level in _model[a].Levels)
            {
                _levels.Rows.Add(level.Label, level.Value.ToString(CultureInfo.CurrentCulture));
            }
        }
        _filling = false;
    }

    private void FillInteractions()
    {
        var labels = Enumerable.Range(0, _model?.Count ?? 0).Select(a => (object)$"{a + 1}. {_model[a].Label}").ToArray();
        foreach (var box in new[] { _interaction1, _interaction2 })
        {
            box.Items.Clear();
            box.Items.AddRange(labels);
            box.SelectedIndex = labels.Length > 0 ? Math.Min(box == _interaction1 ? 0 : 1, labels.Length - 1) : -1;
        }
        _interactions.Items.Clear();
        foreach (var i in _model?.Interactions ?? Enumerable.Empty<AttributeInteraction>())
        {
            _interactions.Items.Add($"{Label(i.Attribute1)} x {Label(i.Attribute2)}");
        }
        SetInteractionButtons();
    }

    private string Label(int a) => a >= 0 && a < _model.Count ? $"'{_model[a].Label}'" : $"Attribute {a + 1}";

    private void Publish<TEvent>() where TEvent : PubSubEvent, new() => _events?.GetEvent<TEvent>().Publish();

    private void AttributeChanged(int row, int column, object cell)
    {
        if (_filling || row < 0)
            return;
        var value = cell as string ?? string.Empty;
        if (column == 0)
        {
            _model[row].Label = value;
            FillInteractions();
            Publish<AttributeLabelChangedEvent>();
        }
        else if (column == 1)
        {
            int index = _coding.Items.IndexOf(value);
            if (index >= 0 && index < _codings.Length && _model.AttributeCodingMethods[row] != _codings[index])
            {
                _model.AttributeCodingMethods[row] = _codings[index];
                Publish<AttributeCodingMethodChangedEvent>();
            }
        }
    }

    private void Levels_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
        int a = SelectedAttribute;
        if (_filling || e.RowIndex < 0 || a < 0)
            return;
        var level = _model[a][e.RowIndex];
        var text = _levels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string ?? string.Empty;
        if (e.ColumnIndex == 0)
        {
            _model[a][e.RowIndex] = new AttributeLevel(text, level.Value);
            Publish<AttributeLevelLabelChangedEvent>();
        }
        else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
        {
            _model[a][e.RowIndex] = new AttributeLevel(level.Label, value);
            Publish<AttributeLevelValueChangedEvent>();
        }
        else
        {
            MessageBox.Show(this, $"'{text}' is not a number.", "Level Value", MessageBoxButtons.OK, MessageBoxIcon.Information);
            ShowLevels();
        }
    }

    private void AddInteraction_Click(object sender, EventArgs e)
    {
        int a1 = Math.Min(_interaction1.SelectedIndex, _interaction2.SelectedIndex), a2 = Math.Max(_interaction1.SelectedIndex, _interaction2.SelectedIndex);
        if (a1 < 0 || a1 == a2 || _model.Interactions.Any(i => i.Attribute1 == a1 && i.Attribute2 == a2))
        {
            MessageBox.Show(this, "Please choose two different attributes that do not yet interact.", "Interactions", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        _model.Interactions.Add(new AttributeInteraction(a1, a2));
        FillInteractions();
        Publish<AttributeInteractionChangedEvent>();
    }

    private void RemoveInteraction_Click(object sender, EventArgs e)
    {
        _model.Interactions.RemoveAt(_interactions.SelectedIndex);
        FillInteractions();
        Publish<AttributeInteractionChangedEvent>();
    }
}
