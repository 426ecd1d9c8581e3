namespace BRASATEC.Desktop.WinForms.Data.Cbc;

/// <summary>Converts a CHO file into a CHS allocation file.</summary>
public class ChoToChsConverterForm : ChoConverterForm
{
    public ChoToChsConverterForm() : base("Convert CHO to CHS", ".chs") { }

    protected override string Convert(string choFile, string outputFile) => ChoFileConverter.ToChs(choFile, outputFile);
}
