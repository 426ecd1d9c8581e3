/*
 * Writes a CSV file of latent class membership. The header has the respondent column, then for
 * each solution size a membership column followed by one probability column per group. Each
 * respondent then gets one row in the same layout, with numbers formatted in the given locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>
    /// Writes each respondent's group membership for every solution: per solution size the most
    /// likely group, then the probability of each group.
    /// </summary>
    public static class ProbabilityFileWriter
    {
        /// <summary>Errors are shown through <paramref name="userInteraction"/> when given, never thrown.</summary>
        public static void Write(string fileName, ICbcLatentClassResults results, IUserInteraction userInteraction, CultureInfo locale)
        {
            try
            {
                // The sizes are taken once as an array so the header and every row walk them in
                // the same order. With sizes 2 and 3 the header has 1 + (1+2) + (1+3) = 8 columns.
                var sizes = results.SolutionGroupSizes.ToArray();
                using (var writer = new CsvFileWriter(fileName, locale))
                {
                    var header = new List<string> { "Respondent" };
                    foreach (int g in sizes)
                    {
                        header.Add($"{g} Groups: Membership");
                        header.AddRange(Enumerable.Range(1, g).Select(c => $"{g} Groups: Group {c} Probability"));
                    }
                    writer.WriteRecord(header);
                    for (int i = 0; i < results.RespondentCount; i++)
                    {
                        var line = new List<string> { results.GetRespondentId(i) };
                        foreach (int g in sizes)
                        {
                            var r = results.GetRespondentResults(i, g);
                            line.Add(r.Group.ToString(locale));
                            // A row lines up with the header only when the result for size g
                            // carries g probabilities.
                            line.AddRange(r.Probabilities.Select(p => p.ToString(locale)));
                        }
                        writer.WriteRecord(line);
                    }
                }
            }
            catch (Exception ex)
            {
                // The using block has already closed the writer when this runs. With no
                // userInteraction the error is dropped silently.
                userInteraction?.Present("An error occurred writing the segment membership file:\n\n" + ex.Message,
                    "File creation error", UserInteractionOption.AcknowledgeOnly, UserInteractionIcon.Error, null);
            }
        }
    }
}
