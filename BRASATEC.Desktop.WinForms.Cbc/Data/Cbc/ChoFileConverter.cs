using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Desktop.WinForms.Data.Cbc;

/// <summary>Converts a legacy CHO choice file to a single CSV choice file or to a CHS allocation file.</summary>
public static class ChoFileConverter
{
    /// <summary>Writes Respondent, Task, Concept, the attributes and Response (1 chosen, -1 worst, 0 not);
    /// a none is a concept of zeros. Returns the report.</summary>
    public static string ToCsv(string choFile, string csvFile, CultureInfo culture)
    {
        int respondents = 0, tasks = 0, dual = 0;
        using (var reader = new LegacyChoiceFileReader(choFile))
        using (var writer = new CsvFileWriter(csvFile, culture))
        {
            for (var r = reader.ReadNextRespondent(); r != null; r = reader.ReadNextRespondent())
            {
                if (respondents++ == 0)
                {
                    int attributes = r.Tasks.Select(t => t.NumAttributes).DefaultIfEmpty(0).First();
                    writer.WriteRecord(new[] { "Respondent", "Task", "Concept" }.Concat(Enumerable.Range(1, attributes).Select(a => "Attribute " + a)).Concat(new[] { "Response" }));
                }
                for (int t = 0; t < r.TaskCount; t++, tasks++)
                {
                    var task = r.Tasks[t];
                    int best = task.DualNone ? task.NoneConceptIndex : task.Best;
                    dual += task.DualNone ? 1 : 0;
                    for (int c = 0; c < task.NumConcepts; c++)
                    {
                        string response = c == best ? "1" : c == task.Worst ? "-1" : "0";
                        writer.WriteRecord(new[] { r.ID, (t + 1).ToString(), (c + 1).ToString() }
                            .Concat(task.Concepts[c].Select(v => v.ToString(culture))).Concat(new[] { response }));
                    }
                }
            }
        }
        return Report(choFile, csvFile, respondents, tasks) +
            (dual > 0 ? $"{dual} dual-response none answers were written as choices of the none concept.\r\n" : string.Empty);
    }

    /// <summary>Writes the same respondents with allocations: 1 to the chosen concept (or the none), 0 to the others.
    /// A dual-response none becomes a none concept. Returns the report.</summary>
    public static string ToChs(string choFile, string chsFile)
    {
        int respondents = 0, tasks = 0;
        var inv = CultureInfo.InvariantCulture;
        using (var reader = new LegacyChoiceFileReader(choFile))
        using (var writer = new StreamWriter(chsFile, false, Encoding.ASCII))
        {
            foreach (var line in File.ReadLines(choFile).Where(l => l.StartsWith("#")))
            {
                writer.WriteLine(line);
            }
            for (var r = reader.ReadNextRespondent(); r != null; r = reader.ReadNextRespondent(), respondents++)
            {
                bool none = reader.NoneFlag > 0;
                int attributes = r.Tasks.Select(t => t.NumAttributes).DefaultIfEmpty(0).First();
                writer.WriteLine($"{r.ID} {r.Demographics.Length} {attributes} {r.TaskCount} {(none ? 1 : 0)}");
                writer.WriteLine(string.Join(" ", r.Demographics.Select(d => d.ToString(inv))));
                foreach (var task in r.Tasks)
                {
                    int shown = task.NumConcepts - (none ? 1 : 0);
                    int chosen = task.DualNone ? task.NoneConceptIndex : task.Best;
                    writer.WriteLine($"{shown} 1");
                    for (int c = 0; c < shown; c++)
                    {
                        writer.WriteLine(string.Join(" ", task.Concepts[c].Select(v => v.ToString(inv))));
                    }
                    writer.WriteLine(string.Join(" ", Enumerable.Range(0, task.NumConcepts).Select(c => c == chosen ? "1" : "0")));
                    tasks++;
                }
            }
        }
        return Report(choFile, chsFile, respondents, tasks);
    }

    private static string Report(string from, string to, int respondents, int tasks) =>
        $"Converted '{from}'\r\nto '{to}'.\r\n\r\nRespondents: {respondents}\r\nTasks: {tasks}\r\n";
}
