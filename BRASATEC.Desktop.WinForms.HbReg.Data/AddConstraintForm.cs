/*
 * Builds one constraint from three radio buttons and three label and combo rows whose meaning
 * depends on the chosen type. ShowType relabels and refills the rows for the checked type. For
 * part-worth constraints Combo_SelectedIndexChanged fills the category rows from the variable in
 * the first row, and UpdateAdd enables Add only for a complete choice that does not compare an
 * entry with itself. Add_Click turns the selections into a constraint object and raises
 * ConstraintAdded while the form stays open. ShowType does nothing until Initialize has supplied a
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.HbReg.Data
{
    /// <summary>
    /// Adds constraints to a model: a preferred category of a part-worth variable, the sign of a
    /// linear variable (or the constant), or a preferred one of two linear variables. The dialog
    /// stays open after each Add, which raises ConstraintAdded.
    /// </summary>
    public class AddConstraintForm : Form
    {
        /// <summary>
        /// An entry of the variable combos: ID is the spec ID stored in the constraint, Variable is
        /// the variable index used to look up categories (-1 for the constant), and Label is the
        /// shown text.
        /// </summary>
        private class Item
        {
            public string ID;
            public string Label;
            public int Variable = -1;
            public override string ToString() => Label;
        }

        /// <summary>
        /// Each Tag is the constraint type the button selects; the first starts checked, so
        /// SelectedType finds a checked button from the start.
        /// </summary>
        private readonly RadioButton[] _types =
        {
            new RadioButton { Text = "Prefer one category of a variable to another", Tag = ConstraintType.PartWorth, AutoSize = true, Checked = true },
            new RadioButton { Text = "Keep a linear variable above or below zero", Tag = ConstraintType.LinearZero, AutoSize = true },
            new RadioButton { Text = "Prefer one linear variable to another", Tag = ConstraintType.TwoLinears, AutoSize = true }
        };
        private readonly Label[] _labels = { new Label(), new Label(), new Label() };
        private readonly ComboBox[] _combos = { new ComboBox(), new ComboBox(), new ComboBox() };
        private readonly Button _add = new Button { Text = "Add", Enabled = false };
        private IConstraintInfo _constraints;
        private IConstraintDataProvider _provider;
        private IVariableInfo _varinfo;

        public event EventHandler ConstraintAdded;

        public AddConstraintForm()
        {
            Text = "Add Constraint";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 230);
            var close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(372, 196) };
            _add.Location = new Point(290, 196);
            CancelButton = close;
            Controls.AddRange(new Control[] { _add, close });
            for (int i = 0; i < 3; i++)
            {
                _types[i].Location = new Point(12, 10 + 22 * i);
                // Only the newly checked button reacts, because the button being unchecked also
                // raises CheckedChanged.
                _types[i].CheckedChanged += (s, e) => { if (((RadioButton)s).Checked) { ShowType(); } };
                _labels[i].SetBounds(12, 90 + 32 * i, 160, 21);
                _labels[i].TextAlign = ContentAlignment.MiddleRight;
                _combos[i].SetBounds(180, 90 + 32 * i, 268, 21);
                _combos[i].DropDownStyle = ComboBoxStyle.DropDownList;
                _combos[i].SelectedIndexChanged += Combo_SelectedIndexChanged;
                Controls.AddRange(new Control[] { _types[i], _labels[i], _combos[i] });
            }
            _add.Click += Add_Click;
        }

        public void Initialize(IConstraintInfo constraints, IConstraintDataProvider provider, IVariableInfo varinfo)
        {
            _constraints = constraints;
            _provider = provider;
            _varinfo = varinfo;
            ShowType();
        }

        /// <summary>
        /// A part-worth constraint needs a Dummy or Effects coded spec; the linear ones take any
        /// other coding.
        /// </summary>
        private static bool Allows(ConstraintType type, AttributeCodingMethod coding)
        {
            // Effects is allowed for every type, Dummy only for part-worth, and any other coding
            // only for the linear types; e.g. Allows(LinearZero, Effects) is true because Effects
            // is not Dummy.
            bool partWorth = coding == AttributeCodingMethod.Dummy || coding == AttributeCodingMethod.Effects;
            return type == ConstraintType.PartWorth ? partWorth : coding != AttributeCodingMethod.Dummy;
        }

        private ConstraintType SelectedType => (ConstraintType)Array.Find(_types, t => t.Checked).Tag;

        /// <summary>The model's specs that the constraint type allows, the constant first for linear types.</summary>
        private List<Item> Specs(ConstraintType type)
        {
            var items = new List<Item>();
            // The constant is offered only for the linear types and only when the provider reports
            // it as available.
            if (type != ConstraintType.PartWorth && _provider.IsConstantAvailable)
            {
                items.Add(new Item { ID = Guid.Empty.ToString(), Label = "Constant" });
            }
            for (int i = 0; i < _provider.VariableSpecCount; i++)
            {
                int var = -1;
                var coding = AttributeCodingMethod.Standard;
                _provider.GetVariableSpec(i, ref var, ref coding);
                // Skips specs with no variable, excluded specs, codings the type does not allow
                // and, for part-worth, variables with fewer than two categories, since a
                // preference needs two categories.
                if (var < 0 || coding == AttributeCodingMethod.Excluded || !Allows(type, coding)
                    || (type == ConstraintType.PartWorth && _varinfo.GetVariableCategoryCount(var) < 2))
                {
                    continue;
                }
                items.Add(new Item { ID = _provider.GetVariableSpecID(i), Variable = var, Label = $"{_varinfo.GetVariableLabel(var)} ({coding.ToDescription()})" });
            }
            return items;
        }

        private void ShowType()
        {
            if (_provider == null) { return; }
            ConstraintType type = SelectedType;
            // An empty label marks a row that is hidden for that type, so each linear type uses
            // only the first two rows.
            string[] labels = type == ConstraintType.PartWorth ? new[] { "Variable:", "Prefer category:", "to category:" }
                : type == ConstraintType.LinearZero ? new[] { "Variable:", "should be:", "" }
                : new[] { "Prefer variable:", "to variable:", "" };
            for (int i = 0; i < 3; i++)
            {
                _labels[i].Text = labels[i];
                _combos[i].Items.Clear();
                _combos[i].Visible = labels[i].Length > 0;
            }
            List<Item> specs = Specs(type);
            _combos[0].Items.AddRange(specs.ToArray());
            if (type == ConstraintType.LinearZero)
            {
                _combos[1].Items.AddRange(new object[] { "greater than zero", "less than zero" });
                _combos[1].SelectedIndex = 0;
            }
            else if (type == ConstraintType.TwoLinears)
            {
                // For two linears both rows offer the same specs; UpdateAdd rejects the same index
                // in both.
                _combos[1].Items.AddRange(specs.ToArray());
            }
            if (specs.Count > 0) { _combos[0].SelectedIndex = 0; }
            // Called directly so the category rows and the Add state follow the new first row even
            // when its selection did not change or the list is empty.
            Combo_SelectedIndexChanged(_combos[0], EventArgs.Empty);
        }

        private void Combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first row refills the categories, and only for part-worth; any other change
            // just reruns UpdateAdd.
            if (sender == _combos[0] && SelectedType == ConstraintType.PartWorth)
            {
                _combos[1].Items.Clear();
                _combos[2].Items.Clear();
                if (_combos[0].SelectedItem is Item item)
                {
                    var categories = _varinfo.GetVariableCategoryLabels(item.Variable);
                    for (int c = 0; c < categories.Count; c++)
                    {
                        _combos[1].Items.Add(categories[c]);
                        _combos[2].Items.Add(categories[c]);
                    }
                    // Preselects two different categories so Add is enabled at once; Specs listed
                    // only variables with at least two categories.
                    _combos[1].SelectedIndex = 0;
                    _combos[2].SelectedIndex = 1;
                }
            }
            UpdateAdd();
        }

        private void UpdateAdd()
        {
            ConstraintType type = SelectedType;
            // Rows one and two must be chosen; linear-zero needs nothing more, two-linears needs
            // two different variables, and part-worth needs a third-row category that differs from
            // the second.
            _add.Enabled = _combos[0].SelectedIndex >= 0 && _combos[1].SelectedIndex >= 0
                && (type == ConstraintType.LinearZero
                    || (type == ConstraintType.TwoLinears && _combos[0].SelectedIndex != _combos[1].SelectedIndex)
                    || (type == ConstraintType.PartWorth && _combos[2].SelectedIndex >= 0 && _combos[1].SelectedIndex != _combos[2].SelectedIndex));
        }

        private void Add_Click(object sender, EventArgs e)
        {
            string id = ((Item)_combos[0].SelectedItem).ID;
            switch (SelectedType)
            {
                case ConstraintType.PartWorth:
                    // Categories are stored as combo indices, which follow the order of the
                    // variable's category labels.
                    _constraints.AddConstraint(new PartWorthConstraint { Variable = id, Category1 = _combos[1].SelectedIndex, Category2 = _combos[2].SelectedIndex });
                    break;
                case ConstraintType.LinearZero:
                    // Combo index 0 is "greater than zero" and maps to GreaterThan; index 1 maps
                    // to LessThan.
                    _constraints.AddConstraint(new LinearZeroConstraint
                    {
                        Variable = id,
                        Comparator = _combos[1].SelectedIndex == 0 ? ConstraintComparator.GreaterThan : ConstraintComparator.LessThan
                    });
                    break;
                default:
                    // The first row holds the preferred variable, so it becomes Variable1 with a
                    // GreaterThan comparator over the second row's Variable2.
                    _constraints.AddConstraint(new TwoLinearsConstraint
                    {
                        Variable1 = id, Variable2 = ((Item)_combos[1].SelectedItem).ID, Comparator = ConstraintComparator.GreaterThan
                    });
                    break;
            }
            // Raised after each add; the selections are kept, so a similar constraint can follow.
            ConstraintAdded?.Invoke(this, EventArgs.Empty);
        }
    }
}
