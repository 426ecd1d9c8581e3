using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.RespondentWeightInfo;
using BRASATEC.Desktop.Legacy.Demographics;

namespace BRASATEC.Desktop.WinForms.Data.Core;

/// <summary>A list of "no weighting" and the demographic variables; the chosen one weights respondents.</summary>
public class RespondentWeightView : ListBox
{
    private DemographicVariableInfoAdapter _variables;
    private IRespondentWeightInfo _weights;
    private bool _filling;

    /// <summary>Text of the first entry, which means no weighting.</summary>
    public string NoneText { get; set; } = "None";

    public void Initialize(DemographicVariableInfoAdapter demographics, IRespondentWeightInfo weights)
    {
        _variables = demographics;
        _weights = weights;
        RefreshWeights();
    }

    /// <summary>Reloads the variables, e.g. after the demographics file changed, keeping the choice when it still exists.</summary>
    public void RefreshWeights()
    {
        _filling = true;
        Items.Clear();
        Items.Add(NoneText);
        int count = _variables?.VariableCount ?? 0;
        for (int i = 0; i < count; i++) { Items.Add(_variables.GetVariableLabel(i)); }
        int chosen = _weights?.WeightingVariable ?? 0;
        SelectedIndex = chosen < Items.Count ? chosen : 0;
        _filling = false;
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        base.OnSelectedIndexChanged(e);
        if (!_filling && _weights != null && SelectedIndex >= 0) { _weights.WeightingVariable = SelectedIndex; }
    }
}
