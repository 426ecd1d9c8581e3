/*
 * Binds an IAlphaMatrixInfo to a type choice, a prior editor and a covariate checklist.
 * RefreshDisplay copies the info into the controls under the _loading flag. The control handlers
 * write user changes back into the info, and a type change re-displays so the editable section
 * follows the type. The two sections are collapsible GroupPanels; their summed height is tracked
 * so that opening or closing one resizes this view by the same amount.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Data.Core;

/// <summary>
///  Edits a project's alpha matrix: its type, the custom prior means and variances, and which covariates are
///  included. Opening or closing a section changes the view's height and raises <see cref="HeightChanged"/>.
/// </summary>
public class AlphaMatrixView : UserControl
{
    /// <summary>
    /// Each radio's Tag holds its AlphaMatrixType, which RefreshDisplay compares with the info and
    /// Type_CheckedChanged writes back.
    /// </summary>
    private readonly RadioButton[] _types =
    {
        new() { Text = "Default (no custom prior)", Tag = AlphaMatrixType.Default, AutoSize = true },
        new() { Text = "Custom prior means and variances", Tag = AlphaMatrixType.CustomPrior, AutoSize = true },
        new() { Text = "Covariates", Tag = AlphaMatrixType.Covariates, AutoSize = true }
    };
    private readonly GroupPanel _priorGroup = new() { Text = "Prior Alpha Means and Variances", Dock = DockStyle.Top, Height = 420 };
    private readonly GroupPanel _covariateGroup = new() { Text = "Covariates", Dock = DockStyle.Top, Height = 360 };
    private readonly MatrixEditor _prior = new("Mean") { Dock = DockStyle.Fill, SizeText = "Parameters" };
    private readonly CheckedListBox _covariates = new() { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
    private IAlphaMatrixInfo _info;
    private Action _refreshCovariates;
    private bool _loading;
    /// <summary>
    /// Last known sum of both group heights, the base for the change computed in Group_SizeChanged.
    /// </summary>
    private int _groupsHeight;

    public AlphaMatrixView()
    {
        var typePanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 72, FlowDirection = FlowDirection.TopDown, WrapContents = false };
        typePanel.Controls.AddRange(_types);
        var refresh = new Button { Text = "Refresh covariates from the demographics file", Dock = DockStyle.Bottom, Height = 26 };
        _priorGroup.Controls.Add(_prior);
        _covariateGroup.Controls.Add(_covariates);
        _covariateGroup.Controls.Add(refresh);
        Controls.Add(_covariateGroup);
        Controls.Add(_priorGroup);
        // Added last, so it docks to the top first, above the prior group and then the covariates
        // group.
        Controls.Add(typePanel);

        foreach (var radio in _types) { radio.CheckedChanged += Type_CheckedChanged; }
        _prior.Changed += (s, e) =>
        {
            _info.CustomPriorAlphaMeans = _prior.Lead;
            _info.CustomPriorAlphaVariances = _prior.Matrix;
        };
        _covariates.ItemCheck += Covariates_ItemCheck;
        // The callback changes the info's covariates, so the list is rebuilt from the info
        // afterwards.
        refresh.Click += (s, e) => { _refreshCovariates?.Invoke(); RefreshDisplay(); };
        // Starts at 420 + 360 = 780 from the designed heights.
        _groupsHeight = _priorGroup.Height + _covariateGroup.Height;
        _priorGroup.SizeChanged += Group_SizeChanged;
        _covariateGroup.SizeChanged += Group_SizeChanged;
    }

    /// <summary>Raised with the change in height when a section opens or closes.</summary>
    public event HeightChangedHandler HeightChanged;

    public bool PriorAlphaClosed { get => _priorGroup.Closed; set => _priorGroup.Closed = value; }

    public bool CovariatesClosed { get => _covariateGroup.Closed; set => _covariateGroup.Closed = value; }

    /// <param name="refreshCovariates">Rebuilds the covariates from the demographic data.</param>
    public void Initialize(IAlphaMatrixInfo info, Action refreshCovariates)
    {
        _info = info;
        _refreshCovariates = refreshCovariates;
        RefreshDisplay();
    }

    /// <summary>Shows the alpha matrix as it is now, e.g. after the demographics file changed.</summary>
    public void RefreshDisplay()
    {
        if (_info == null) { return; }
        // _loading stays set while the controls are filled, so the CheckedChanged and ItemCheck
        // handlers do not write these values back.
        _loading = true;
        foreach (var radio in _types) { radio.Checked = (AlphaMatrixType)radio.Tag == _info.Type; }
        _prior.Fill(_info.CustomPriorAlphaMeans, _info.CustomPriorAlphaVariances);
        _covariates.Items.Clear();
        foreach (var covariate in _info.CovariateInfo ?? Enumerable.Empty<CovariateVariableInfo>())
        {
            _covariates.Items.Add(covariate.Label, covariate.Include);
        }
        // Only the section matching the type can be edited; the other still shows the info's
        // values.
        _prior.Enabled = _info.Type == AlphaMatrixType.CustomPrior;
        _covariates.Enabled = _info.Type == AlphaMatrixType.Covariates;
        _loading = false;
    }

    public void RestoreDefaults(AlphaMatrixType type)
    {
        // Only the type is set; the prior values and covariate choices shown are those _info
        // holds.
        _info.Type = type;
        RefreshDisplay();
    }

    private void Type_CheckedChanged(object sender, EventArgs e)
    {
        var radio = (RadioButton)sender;
        // CheckedChanged fires for the radio being cleared as well as the one being checked; only
        // the checked one writes the type.
        if (_loading || !radio.Checked || _info == null) { return; }
        _info.Type = (AlphaMatrixType)radio.Tag;
        RefreshDisplay();
    }

    private void Covariates_ItemCheck(object sender, ItemCheckEventArgs e)
    {
        if (_loading) { return; }
        // ItemCheck fires before the check changes, hence NewValue; e.Index matches the info's
        // order because RefreshDisplay added the items in that order.
        var covariate = _info.CovariateInfo.ElementAt(e.Index);
        _info.SetCovariate(e.Index, e.NewValue == CheckState.Checked, covariate.Label, covariate.Type, covariate.CategoryCount);
    }

    private void Group_SizeChanged(object sender, EventArgs e)
    {
        int groups = _priorGroup.Height + _covariateGroup.Height;
        int change = groups - _groupsHeight;
        _groupsHeight = groups;
        // Example: closing the prior group sets it to the 20-pixel header, so the sum goes from
        // 780 to 380 and the view shrinks by 400 and reports -400.
        if (change == 0) { return; }
        Height += change;
        HeightChanged?.Invoke(this, change);
    }
}
