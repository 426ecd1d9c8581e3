namespace BRASATEC.Desktop.WinForms.Data.Cbc;

/// <summary>Converts a CHO file into a single CSV choice file.</summary>
public class ChoToCSVConverterForm : ChoConverterForm
{
    public ChoToCSVConverterForm() : base("Convert CHO to CSV", ".csv") { }

    protected override string Convert(string choFile, string outputFile) => ChoFileConverter.ToCsv(choFile, outputFile, CurrentCulture);
}
