using System.Windows.Forms;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;

namespace BRASATEC.Desktop.WinForms.Data.Core;

/// <summary>Edits a project's prior covariance matrix; every change is stored back at once.</summary>
public class PriorCovarianceMatrixView : UserControl
{
    private readonly MatrixEditor _editor = new(null) { Dock = DockStyle.Fill, SizeText = "Variables" };
    private IPriorCovarianceMatrixInfo _info;

    public PriorCovarianceMatrixView()
    {
        Controls.Add(_editor);
        _editor.Changed += (s, e) => _info?.SetPriorCovarianceMatrix(_editor.Matrix);
    }

    /// <summary>Editing a cell also sets its mirror cell.</summary>
    public bool IsSymmetric { get => _editor.IsSymmetric; set => _editor.IsSymmetric = value; }

    /// <summary>Label of the matrix size box (what a row stands for).</summary>
    public string VariableText { get => _editor.SizeText; set => _editor.SizeText = value; }

    public void Initialize(IPriorCovarianceMatrixInfo info)
    {
        _info = info;
        _editor.Fill(null, info.GetPriorCovarianceMatrix());
    }
}
