using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Desktop.Legacy.Demographics
{
    /// <summary>
    /// A demographics CSV file: respondent ID in the first column, one numeric variable in each
    /// other column, and an optional first row of labels (a row with any non-numeric cell after
    /// the ID). Blank cells are missing values (NaN).
    /// </summary>
    public class DemographicFile
    {
        /// <summary>One respondent's row.</summary>
        public class Respondent
        {
            public string ID { get; set; }
            public double[] Variables { get; set; }
        }

        private readonly Dictionary<string, Respondent> _respondents = new Dictionary<string, Respondent>();
        private readonly List<string> _ids = new List<string>();

        public DemographicFile(string file, CultureInfo culture, CancellationToken cancellationToken)
        {
            foreach (var values in ReadValues(file, culture, cancellationToken))
            {
                if (!_respondents.ContainsKey(values.Key))
                {
                    _ids.Add(values.Key);
                }
                _respondents[values.Key] = new Respondent { ID = values.Key, Variables = values.Value };
            }
        }

        /// <summary>The respondent with this ID, or null.</summary>
        public Respondent this[string respondentId]
        {
            get { return _respondents.TryGetValue(respondentId.Trim(), out var respondent) ? respondent : null; }
        }

        public IEnumerable<string> RespondentIDs => _ids;

        /// <summary>The labels of the variables (not of the ID column); numbered names when the file has no label row.</summary>
        public static IList<string> GetVariableLabels(string file, CultureInfo culture)
        {
            using (var reader = new CsvFileReader(file, false, culture))
            {
                var first = (reader.ReadRecord() ?? new string[0]).Skip(1).ToList();
                return IsLabelRow(first, culture) ? first : first.Select((s, i) => "Variable" + (i + 1)).ToList();
            }
        }

        /// <summary>
        /// Per variable, the largest value while every non-missing value is a whole number of zero
        /// or more (a categorical variable); -1 once any value is fractional or negative.
        /// </summary>
        public static IList<int> BuildDemographicCategories(string file, CultureInfo culture)
        {
            var categories = new List<int>();
            foreach (var values in ReadValues(file, culture, CancellationToken.None))
            {
                for (int i = 0; i < values.Value.Length; i++)
                {
                    if (i == categories.Count)
                    {
                        categories.Add(0);
                    }
                    double x = values.Value[i];
                    if (categories[i] < 0 || double.IsNaN(x))
                    {
                        continue;
                    }
                    categories[i] = x >= 0 && x % 1 == 0 ? Math.Max(categories[i], (int)x) : -1;
                }
            }
            return categories;
        }

        private static bool IsLabelRow(IEnumerable<string> cells, CultureInfo culture)
        {
            return cells.Any(c => c.Trim().Length > 0 && !double.TryParse(c, NumberStyles.Float | NumberStyles.AllowThousands, culture, out _));
        }

        private static IEnumerable<KeyValuePair<string, double[]>> ReadValues(string file, CultureInfo culture, CancellationToken cancellationToken)
        {
            using (var reader = new CsvFileReader(file, false, culture))
            {
                for (var record = reader.ReadRecord(); record != null; record = reader.ReadRecord())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (record.Length == 0 || (reader.Line == 1 && IsLabelRow(record.Skip(1), culture)))
                    {
                        continue;
                    }
                    var values = new double[record.Length - 1];
                    for (int i = 1; i < record.Length; i++)
                    {
                        if (record[i].Trim().Length == 0)
                        {
                            values[i - 1] = double.NaN;
                        }
                        else if (!double.TryParse(record[i], NumberStyles.Float | NumberStyles.AllowThousands, culture, out values[i - 1]))
                        {
                            throw new FormatException(string.Format("Line {0} of the demographics file '{1}' holds '{2}', which is not a number.", reader.Line, file, record[i]));
                        }
                    }
                    yield return new KeyValuePair<string, double[]>(record[0].Trim(), values);
                }
            }
        }
    }
}
