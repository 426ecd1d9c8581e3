/*
 * Reads the demographic variables stored in a legacy choice file and exports them to CSV. Labels
 * and category counts come from the file's demographic header when it has entries; otherwise each
 * value of the first respondent gets a generated label and is treated as continuous. Extract
 * writes a header row of "Respondent" plus those labels, then one row per respondent holding its
 * ID and its values formatted in the given culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    /// <summary>The demographics stored in a legacy choice file: labels, categories and a CSV copy.</summary>
    public static class ChoDemographicExtractor
    {
        /// <summary>Labels of the "#demographic" header lines, else "Variable n" for the first respondent's values.</summary>
        public static IEnumerable<string> RetrieveDemographicLabels(string choFile, CancellationToken cancellationToken)
        {
            var header = LegacyChoiceFileReader.ReadDemographicHeader(choFile);
            if (header.Count > 0)
            {
                // In each header entry, Item2 is the label and Item1 is the category count read by
                // RetrieveDemographicCategories.
                return header.Select(h => h.Item2).ToList();
            }
            return Enumerable.Range(1, FirstCount(choFile)).Select(i => "Variable " + i).ToList();
        }

        /// <summary>Category counts of the header lines (-1 = continuous); continuous without a header.</summary>
        public static IList<int> RetrieveDemographicCategories(string choFile, CancellationToken cancellationToken)
        {
            var header = LegacyChoiceFileReader.ReadDemographicHeader(choFile);
            // Without a header, each value of the first respondent gets -1 (continuous); a file
            // with no respondents gives an empty list because FirstCount returns 0.
            return header.Count > 0 ? header.Select(h => h.Item1).ToList() : Enumerable.Repeat(-1, FirstCount(choFile)).ToList();
        }

        /// <summary>Writes "Respondent" and the labels, then each respondent's ID and values.</summary>
        public static bool Extract(string choFile, string csvFile, CultureInfo culture, CancellationToken cancellationToken, ref string error)
        {
            try
            {
                using (var writer = new CsvFileWriter(csvFile, culture))
                using (var reader = new LegacyChoiceFileReader(choFile))
                {
                    // The labels come from a separate pass over the file, independent of the
                    // reader opened above.
                    writer.WriteRecord(new[] { "Respondent" }.Concat(RetrieveDemographicLabels(choFile, cancellationToken)));
                    for (var r = reader.ReadNextRespondent(); r != null; r = reader.ReadNextRespondent())
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        // Each row follows the respondent's own number of values, and nothing
                        // checks it against the number of labels in the header row.
                        writer.WriteRecord(new[] { r.ID }.Concat(r.Demographics.Select(d => d.ToString(culture))));
                    }
                }
                return true;
            }
            catch (System.Exception e)
            {
                // Any exception, including cancellation, is reported as false with its message in
                // error; by then the using blocks have disposed the writer and reader.
                error = e.Message;
                return false;
            }
        }

        private static int FirstCount(string choFile)
        {
            using (var reader = new LegacyChoiceFileReader(choFile))
            {
                // The null-conditional gives 0 when the file has no respondent.
                return reader.ReadNextRespondent()?.Demographics.Length ?? 0;
            }
        }
    }
}
