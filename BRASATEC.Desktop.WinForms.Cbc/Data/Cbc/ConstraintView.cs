using System;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;

namespace BRASATEC.Desktop.WinForms.Data.Cbc;

/// <summary>Lists the utility constraints of a CBC project and lets the user add and remove them.</summary>
public class ConstraintView : UserControl
{
    private readonly ListBox _list = new() { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
    private readonly Button _add = new() { Text = "Add...", Width = 80 };
    private readonly Button _remove = new() { Text = "Remove", Width = 80 };
    private IAttributeModel _model;
    private IConstraintInfo _constraints;
    private Action _changed;

    public ConstraintView()
    {
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
        buttons.Controls.AddRange(new Control[] { _add, _remove });
        Controls.Add(_list);
        Controls.Add(buttons);
        _add.Click += Add_Click;
        _remove.Click += Remove_Click;
        _list.SelectedIndexChanged += (s, e) => SetButtons();
        SetButtons();
    }

    /// <summary>Shows <paramref name="constraints"/> over the attributes of <paramref name="model"/>;
    /// <paramref name="changed"/> runs after each addition or removal.</summary>
    public void Initialize(IAttributeModel model, IConstraintInfo constraints, Action changed = null)
    {
        _model = model;
        _constraints = constraints;
        _changed = changed;
        RefreshList();
    }

    /// <summary>Reloads the list, e.g. after attribute labels changed.</summary>
    public void RefreshList()
    {
        _list.Items.Clear();
        for (int i = 0; i < (_constraints?.ConstraintCount ?? 0); i++)
        {
            _list.Items.Add($"{i + 1}. {Describe(_model, _constraints, i)}");
        }
        SetButtons();
    }

    /// <summary>Text of constraint <paramref name="index"/>, e.g. "Brand: 'A' preferred to 'B'".</summary>
    public static string Describe(IAttributeModel model, IConstraintInfo constraints, int index)
    {
        switch (constraints.GetConstraintType(index))
        {
            case CbcConstraintType.Level:
                constraints.GetLevelConstraint(index, out int a, out int l1, out int l2);
                return $"{AttributeText(model, a)}: {LevelText(model, a, l1)} preferred to {LevelText(model, a, l2)}";
            case CbcConstraintType.Linear:
                constraints.GetLinearZeroConstraint(index, out a, out var comparator);
                return $"{AttributeText(model, a)}: coefficient {Sign(comparator)} 0";
            default:
                constraints.GetTwoLinearsConstraint(index, out a, out comparator, out int a2);
                return $"{AttributeText(model, a)} coefficient {Sign(comparator)} {AttributeText(model, a2)} coefficient";
        }
    }

    internal static string Sign(CbcConstraintComparator comparator) => comparator == CbcConstraintComparator.GreaterThan ? ">" : "<";

    private static string AttributeText(IAttributeModel model, int attribute) =>
        model != null && attribute >= 0 && attribute < model.Count ? $"'{model[attribute].Label}'" : $"Attribute {attribute + 1}";

    private static string LevelText(IAttributeModel model, int attribute, int level) =>
        model != null && attribute >= 0 && attribute < model.Count && level >= 0 && level < model[attribute].Count
            ? $"'{model[attribute][level].Label}'" : $"level {level + 1}";

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        SetButtons();
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        if (Visible && _constraints != null)
        {
            RefreshList();
        }
    }

    private void SetButtons()
    {
        _add.Enabled = _constraints != null && _model != null && _model.Count > 0;
        _remove.Enabled = _constraints is ConstraintInfo && _list.SelectedIndices.Count > 0;
    }

    private void Add_Click(object sender, EventArgs e)
    {
        using var form = new AddConstraintForm(_model, _constraints);
        if (form.ShowDialog(this) == DialogResult.OK)
        {
            RefreshList();
            _changed?.Invoke();
        }
    }

    private void Remove_Click(object sender, EventArgs e)
    {
        if (_constraints is not ConstraintInfo info ||
            MessageBox.Show(this, "Are you sure you want to remove the selected constraint(s)?", "Remove Constraints", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        {
            return;
        }
        var selected = _list.SelectedIndices.Cast<int>().ToList();
        info.Constraints = info.Constraints.Where((c, i) => !selected.Contains(i)).ToArray();
        info.SetDirty();
        RefreshList();
        _changed?.Invoke();
    }
}
