using System.Globalization;
using BRASATEC.Desktop.Analysis.LegacyHb;

namespace BRASATEC.Desktop.WinForms.Analysis.Cbc;

/// <summary>Imposes the project's constraints on the draws of a Stan output file by tying.</summary>
public class StanTieDrawsForm : TieDrawsForm
{
    public StanTieDrawsForm() : base("Tie Draws from STAN Output", "Stan output file (CSV with columns beta.r.k):", true) { }

    protected override void TieFile(DrawTying tying, string input, string output, CultureInfo culture, bool dummyCoding) =>
        tying.TieStanFile(input, output, culture, dummyCoding);
}
