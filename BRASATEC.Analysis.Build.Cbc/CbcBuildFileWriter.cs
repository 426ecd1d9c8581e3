using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
    /// <summary>
    /// Writes the build file the estimation engines read (BinaryWriter, little-endian; strings
    /// length-prefixed UTF-8):
    ///   int32 magic 0x46434243 ("CBCF"), int32 version 1, int32 respondentCount (set by EndBuild),
    ///   int32 n + n bytes engine settings (n = 0 without),
    ///   int32 variableCoding, int32 noneOption, int32 responseType, int32 respondentOptions, bool useCovariates,
    ///   int32 attributes, each: string label, int32 levels, int32 coding (AttributeCodingMethod),
    ///     then per level: string label, double value;
    ///   int32 interactions, each: int32 attribute1, int32 attribute2;
    ///   int32 parameters P, each: string label; bool hasNone (the last parameter is the none);
    ///   per respondent: string id, double weight, int32 covariates + doubles, int32 sets, each:
    ///     byte kind (0 choice, 1 worst with negated design, 2 dual-response none follow-up, 3 allocation),
    ///     int32 sourceTask, double weight, int32 concepts, each: P doubles design, double answer (1/0 or share).
    /// </summary>
    public class CbcBuildFileWriter : IDisposable
    {
        private const int Magic = 0x46434243;
        private readonly BinaryWriter _writer;
        private readonly CbcDesignCoder _coder;
        private readonly bool _useCovariates;
        private readonly CbcBuildRespondentOptions _options;
        private int _respondents, _sets, _rejected;

        public CbcBuildFileWriter(string buildFile, IAttributeModel model, CbcChoiceTaskNoneOption none, VariableCodingMethod coding, bool useCovariates,
            ICbcChoiceTaskListItemList tasks, CbcChoiceTaskResponseType response, CbcBuildRespondentOptions options, byte[] engineSettings)
        {
            _coder = new CbcDesignCoder(model, none, coding, tasks, response, options);
            _useCovariates = useCovariates;
            _options = options;
            _writer = new BinaryWriter(File.Create(buildFile), Encoding.UTF8);
            _writer.Write(Magic);
            _writer.Write(1);
            _writer.Write(0);
            _writer.Write(engineSettings?.Length ?? 0);
            _writer.Write(engineSettings ?? new byte[0]);
            foreach (var value in new[] { (int)coding, (int)none, (int)response, (int)options })
            {
                _writer.Write(value);
            }
            _writer.Write(useCovariates);
            _writer.Write(model.Count);
            for (int a = 0; a < model.Count; a++)
            {
                _writer.Write(model[a].Label ?? string.Empty);
                _writer.Write(model[a].Count);
                _writer.Write((int)model.AttributeCodingMethods[a]);
                for (int l = 0; l < model[a].Count; l++)
                {
                    _writer.Write(model[a][l].Label ?? string.Empty);
                    _writer.Write(model[a][l].Value);
                }
            }
            _writer.Write(model.Interactions.Count);
            foreach (var i in model.Interactions)
            {
                _writer.Write(i.Attribute1);
                _writer.Write(i.Attribute2);
            }
            _writer.Write(_coder.ParameterCount);
            foreach (var label in _coder.Labels)
            {
                _writer.Write(label);
            }
            _writer.Write(_coder.HasNone);
        }

        /// <summary>Codes and writes a respondent; a respondent with a bad level or no usable task is rejected.</summary>
        public OperationResult AddRespondent(CbcRespondent respondent, double weight)
        {
            List<CbcCodedTask> sets;
            try
            {
                sets = _coder.Code(respondent);
            }
            catch (InvalidOperationException e)
            {
                _rejected++;
                return new OperationResult(OperationResultStatus.Error, e.Message);
            }
            if (sets.Count == 0)
            {
                _rejected++;
                return new OperationResult(OperationResultStatus.Error, $"**Respondent '{respondent.ID}' has no tasks to estimate and was skipped.");
            }
            _writer.Write(respondent.ID ?? string.Empty);
            _writer.Write(weight);
            var covariates = _useCovariates ? respondent.Demographics ?? new double[0] : new double[0];
            _writer.Write(covariates.Length);
            Array.ForEach(covariates, _writer.Write);
            _writer.Write(sets.Count);
            foreach (var set in sets)
            {
                _writer.Write(set.Kind);
                _writer.Write(set.SourceTask);
                _writer.Write(set.Weight);
                _writer.Write(set.X.Length);
                for (int c = 0; c < set.X.Length; c++)
                {
                    Array.ForEach(set.X[c], _writer.Write);
                    _writer.Write(set.Y[c]);
                }
            }
            _respondents++;
            _sets += sets.Count;
            return new OperationResult();
        }

        /// <summary>
        /// Writes the respondent count and closes the file. Error when <paramref name="requireRespondents"/>
        /// and none was written; Warning when respondents were rejected (unless the options say Continue).
        /// </summary>
        public OperationResult<CbcBuildFileWriterResultModel> EndBuild(bool requireRespondents, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var model = new CbcBuildFileWriterResultModel { RespondentCount = _respondents, TaskCount = _sets, ParameterCount = _coder.ParameterCount };
            if (cancellationToken.IsCancellationRequested)
            {
                _writer.Close();
                return new OperationResult<CbcBuildFileWriterResultModel>(OperationResultStatus.Cancel, model, "The build was cancelled.");
            }
            _writer.Seek(8, SeekOrigin.Begin);
            _writer.Write(_respondents);
            _writer.Close();
            progress?.Report(new ProgressUpdate(1.0, "Build finished."));
            if (requireRespondents && _respondents == 0)
            {
                return new OperationResult<CbcBuildFileWriterResultModel>(OperationResultStatus.Error, model, "\nError: No respondents could be used for estimation.\n");
            }
            if (_rejected > 0 && !_options.HasFlag(CbcBuildRespondentOptions.Continue))
            {
                return new OperationResult<CbcBuildFileWriterResultModel>(OperationResultStatus.Warning, model, $"\nWarning: {_rejected} respondent(s) could not be used.\n");
            }
            return new OperationResult<CbcBuildFileWriterResultModel>(OperationResultStatus.Success, model);
        }

        private IEnumerable<string> ReportLines() => new[]
        {
            $"Respondents written: {_respondents}",
            $"Choice sets written: {_sets}",
            $"Respondents rejected: {_rejected}",
            $"Coded parameters: {_coder.ParameterCount}"
        };

        public string GetReport() => "\nBuild Summary\n-----------------------------------------------------\n" + string.Join("\n", ReportLines()) + "\n";

        public void GetReport(ReportGridData report)
        {
            report.Write("Build Summary", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold);
            foreach (var line in ReportLines())
            {
                report.LineFeed();
                report.Write(line);
            }
            report.LineFeed();
        }

        public void Dispose() => _writer.Dispose();
    }
}
