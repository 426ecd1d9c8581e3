using System;
using System.Globalization;
using System.Linq;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
    /// <summary>
    /// Exports the coded design as CSV: Respondent, Task, Set (Best, Worst, Dual none, Allocation),
    /// Concept, one column per coded parameter, Response. One row per concept of each choice set.
    /// </summary>
    public class CbcBuildDesignExport : IDisposable
    {
        private static readonly string[] SetNames = { "Best", "Worst", "Dual none", "Allocation" };
        private readonly CsvFileWriter _writer;
        private readonly CbcDesignCoder _coder;
        private readonly CultureInfo _culture;

        public CbcBuildDesignExport(string csvFile, IAttributeModel model, ICbcChoiceTaskListItemList tasks, CbcChoiceTaskNoneOption none,
            CbcBuildRespondentOptions options, VariableCodingMethod coding, CbcChoiceTaskResponseType response, CultureInfo culture)
        {
            _coder = new CbcDesignCoder(model, none, coding, tasks, response, options);
            _culture = culture;
            _writer = new CsvFileWriter(csvFile, culture);
            _writer.WriteRecord(new[] { "Respondent", "Task", "Set", "Concept" }.Concat(_coder.Labels).Concat(new[] { "Response" }));
        }

        /// <summary>Writes a respondent's rows; false with <paramref name="error"/> when a level is out of range.</summary>
        public bool AddRespondent(CbcRespondent respondent, ref string error)
        {
            try
            {
                foreach (var set in _coder.Code(respondent))
                {
                    for (int c = 0; c < set.X.Length; c++)
                    {
                        _writer.WriteRecord(new[] { respondent.ID, (set.SourceTask + 1).ToString(_culture), SetNames[set.Kind], (c + 1).ToString(_culture) }
                            .Concat(set.X[c].Select(v => v.ToString(_culture)))
                            .Concat(new[] { set.Y[c].ToString(_culture) }));
                    }
                }
                return true;
            }
            catch (InvalidOperationException e)
            {
                error = e.Message;
                return false;
            }
        }

        public void Dispose() => _writer.Dispose();
    }
}
