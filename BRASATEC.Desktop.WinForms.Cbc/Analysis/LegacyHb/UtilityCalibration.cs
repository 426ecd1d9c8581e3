using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Desktop.Analysis.LegacyHb;

/// <summary>Calibrates a utilities file (header row; leading columns such as the respondent and the fit, then the
/// utilities) by a scale factor, e.g. one tuned so simulated shares match observed ones.</summary>
public static class UtilityCalibration
{
    /// <summary>Copies the first <paramref name="leading"/> columns, writes every utility times <paramref name="factor"/>
    /// and returns the report.</summary>
    public static string Calibrate(string input, string output, int leading, double factor, CultureInfo culture)
    {
        int respondents = 0;
        double before = 0, after = 0;
        using (var reader = new CsvFileReader(input, true, culture))
        using (var writer = new CsvFileWriter(output, culture))
        {
            writer.WriteRecord(reader.ColumnLabels);
            for (var row = reader.ReadRecord(); row != null; row = reader.ReadRecord())
            {
                if (row.Length <= leading)
                    continue;
                var u = row.Skip(leading).Select(f => double.Parse(f, NumberStyles.Float, culture)).ToArray();
                before += u.Average(v => System.Math.Abs(v));
                after += u.Average(v => System.Math.Abs(v * factor));
                writer.WriteRecord(row.Take(leading).Concat(u.Select(v => (v * factor).ToString("R", culture))));
                respondents++;
            }
        }
        if (respondents == 0)
            throw new InvalidDataException("The file holds no respondents.");
        return $"Input file: {input}\r\nOutput file: {output}\r\n\r\nRespondents: {respondents}\r\nScale factor: {factor.ToString(culture)}\r\n" +
            $"Mean absolute utility: {(before / respondents).ToString("F4", culture)} before, {(after / respondents).ToString("F4", culture)} after\r\n";
    }
}
