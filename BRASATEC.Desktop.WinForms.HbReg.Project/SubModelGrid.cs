/*
 * Lists a model's variable specs in order, each a variable with a coding, and lets the user add,
 * remove, reorder and edit them, every change going to the IModel given to Initialize. Whenever
 * the model raises ModelChanged, the list is rebuilt with the selection kept at its index where
 * possible, and the two combo boxes below are refilled for the selected spec. The arrays
 * _independents and _codings translate combo indexes back into variable indexes and coding values,
 * and _loading keeps the combos' change events from writing while they are filled. The preview and
 * export buttons only raise events that carry the model.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.HbReg.Project;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.HbReg.Project
{
    /// <summary>
    /// Edits a model's ordered independent variables and their codings, and asks for a preview or
    /// an export of the model's build.
    /// </summary>
    public class SubModelGrid : UserControl
    {
        /// <summary>
        /// Offered for variables of type Independent. The first entry is the fallback coding when a
        /// spec gets a variable whose type does not allow its current coding.
        /// </summary>
        private static readonly AttributeCodingMethod[] CategoricalCodings =
            { AttributeCodingMethod.Effects, AttributeCodingMethod.Dummy, AttributeCodingMethod.DualCoded, AttributeCodingMethod.Linear, AttributeCodingMethod.Excluded };
        /// <summary>
        /// Offered for every other non-dependent type; here Standard is the fallback.
        /// </summary>
        private static readonly AttributeCodingMethod[] ContinuousCodings =
            { AttributeCodingMethod.Standard, AttributeCodingMethod.Linear, AttributeCodingMethod.Excluded };
        private readonly ListBox _specs = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly ComboBox _variable = new ComboBox { Left = 100, Top = 6, Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _coding = new ComboBox { Left = 100, Top = 34, Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ToolStrip _tools = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        private IModel _model;
        private IVariableInfo _varinfo;
        /// <summary>
        /// The variable index for each entry of the variable combo, in the same order.
        /// </summary>
        private int[] _independents = new int[0];
        /// <summary>
        /// The coding for each entry of the coding combo, in the same order.
        /// </summary>
        private AttributeCodingMethod[] _codings = new AttributeCodingMethod[0];
        private bool _loading;

        public event ModelEventHandler BuildPreview;
        public event ModelEventHandler ExportBuild;

        public SubModelGrid()
        {
            // Adds a spec to the model, then selects the last row of the list.
            _tools.Items.Add("Add", null, (s, e) => { _model.AddVariableSpec(1); _specs.SelectedIndex = _specs.Items.Count - 1; });
            _tools.Items.Add("Remove", null, (s, e) => Selected(i => _model.RemoveVariableSpec(i)));
            // The selection follows the moved spec: Move Up on index 2 swaps specs 2 and 1 and
            // selects 1. At the first row (or the last, for Move Down) nothing happens.
            _tools.Items.Add("Move Up", null, (s, e) => Selected(i => { if (i > 0) { _model.SwapVariableSpec(i, i - 1); _specs.SelectedIndex = i - 1; } }));
            _tools.Items.Add("Move Down", null, (s, e) => Selected(i => { if (i < _specs.Items.Count - 1) { _model.SwapVariableSpec(i, i + 1); _specs.SelectedIndex = i + 1; } }));
            _tools.Items.Add(new ToolStripSeparator());
            _tools.Items.Add("Preview Build...", null, (s, e) => BuildPreview?.Invoke(_model));
            _tools.Items.Add("Export Build...", null, (s, e) => ExportBuild?.Invoke(_model));
            var details = new Panel { Dock = DockStyle.Bottom, Height = 64 };
            details.Controls.AddRange(new Control[]
            {
                new Label { Text = "Variable:", Left = 6, Top = 9, Width = 90 }, _variable,
                new Label { Text = "Coding:", Left = 6, Top = 37, Width = 90 }, _coding
            });
            Controls.Add(_specs);
            Controls.Add(details);
            Controls.Add(_tools);

            _specs.SelectedIndexChanged += (s, e) => { if (!_loading) { ShowSpec(); } };
            _variable.SelectedIndexChanged += Variable_SelectedIndexChanged;
            _coding.SelectedIndexChanged += (s, e) =>
            {
                if (!_loading && _coding.SelectedIndex >= 0) { Selected(i => _model.SetVariableSpecCoding(i, _codings[_coding.SelectedIndex])); }
            };
        }

        public void Initialize(IModel model, IVariableInfo varinfo, IWinFormsApplicationSettings appsettings)
        {
            // The old model is unsubscribed so its changes no longer rebuild this view.
            if (_model != null) { _model.ModelChanged -= Model_Changed; }
            _model = model;
            _varinfo = varinfo;
            if (_model != null) { _model.ModelChanged += Model_Changed; }
            // With no model the toolbar is disabled, since its handlers use _model without a null
            // check.
            _tools.Enabled = _model != null;
            ShowSpecs(0);
        }

        private void Selected(Action<int> action)
        {
            if (_specs.SelectedIndex >= 0) { action(_specs.SelectedIndex); }
        }

        private void Model_Changed(object sender, EventArgs e)
        {
            // The index is read before ShowSpecs clears the list and is clamped there. Removing
            // the last of three specs, at index 2, gives Math.Min(2, 1) = 1.
            ShowSpecs(Math.Max(_specs.SelectedIndex, 0));
        }

        private void ShowSpecs(int selected)
        {
            _loading = true;
            _specs.Items.Clear();
            // The _model check ends the loop at once for a null model, leaving the list empty.
            for (int i = 0; _model != null && i < _model.VariableSpecCount; i++)
            {
                int var = _model.GetVariableSpecVariable(i);
                string label = var < 0 ? "(choose a variable)" : _varinfo.GetVariableLabel(var);
                // Each line shows a 1-based number, the variable label and the coding's
                // description.
                _specs.Items.Add($"{i + 1}. {label} - {_model.GetVariableSpecCoding(i).ToDescription()}");
            }
            // Set while loading so the list's SelectedIndexChanged does not run ShowSpec; it runs
            // once below.
            _specs.SelectedIndex = Math.Min(selected, _specs.Items.Count - 1);
            _loading = false;
            ShowSpec();
        }

        /// <summary>Offers the independent variables and the codings the selected spec's variable allows.</summary>
        private void ShowSpec()
        {
            _loading = true;
            int i = _specs.SelectedIndex;
            // Rebuilt on every call so it follows type changes in the variable info; the filter
            // leaves out dependent variables.
            _independents = _model == null ? new int[0]
                : Enumerable.Range(0, _varinfo.VariableCount).Where(v => _varinfo.GetVariableType(v) != HbRegVariableType.Dependent).ToArray();
            _variable.Items.Clear();
            _variable.Items.AddRange(_independents.Select(v => (object)_varinfo.GetVariableLabel(v)).ToArray());
            int var = i < 0 ? -1 : _model.GetVariableSpecVariable(i);
            // IndexOf gives -1, a blank combo, when the spec has no variable or its variable is
            // not among the independents.
            _variable.SelectedIndex = Array.IndexOf(_independents, var);
            _codings = var < 0 ? new AttributeCodingMethod[0] : Codings(var);
            _coding.Items.Clear();
            _coding.Items.AddRange(_codings.Select(c => (object)c.ToDescription()).ToArray());
            // Likewise -1 when the spec's coding is not among those its variable's type allows.
            _coding.SelectedIndex = i < 0 ? -1 : Array.IndexOf(_codings, _model.GetVariableSpecCoding(i));
            _variable.Enabled = _coding.Enabled = i >= 0;
            _loading = false;
        }

        private AttributeCodingMethod[] Codings(int var)
        {
            // Only type Independent gets the categorical codings; any other type gets the
            // continuous ones.
            return _varinfo.GetVariableType(var) == HbRegVariableType.Independent ? CategoricalCodings : ContinuousCodings;
        }

        /// <summary>A new variable keeps the spec's coding where its type allows it, else takes the type's first coding.</summary>
        private void Variable_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading || _variable.SelectedIndex < 0) { return; }
            int var = _independents[_variable.SelectedIndex];
            Selected(i =>
            {
                AttributeCodingMethod coding = _model.GetVariableSpecCoding(i);
                // Example: a spec coded Dummy that is given a variable of a type other than
                // Independent becomes Standard. Linear and Excluded are kept, being in both lists.
                _model.SetVariableSpec(i, var, Codings(var).Contains(coding) ? coding : Codings(var)[0]);
            });
        }
    }
}
