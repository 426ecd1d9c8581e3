// Stands in for the CBC/HB estimation engine COM server (CoCbcHbEngine): the output files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Files.Writers.Conjoint.OnlineSimulatorLayout;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// Writes the output files the settings select, named from the output base (the project path
    /// without extension); CSV files use the settings' culture:
    /// HBU base.hbu (title; "respondents parameters hasNone"; the parameter labels one a line; per
    /// respondent "ID RLH betas", invariant culture); CSV base_utilities.csv (Respondent, RLH, one
    /// utility per level, value coefficient, interaction term and none: the mean of the used draws);
    /// STD base_stddev.csv (their standard deviations); LAY base_layout.labels (the online simulator
    /// layout of the utilities file); ALP base_alpha.csv, BET base_meanbeta.csv and COV
    /// base_covariances.csv (per iteration: alpha, the betas' mean, the covariance's lower triangle);
    /// SUM base_summary.txt; PRC base_priorcovariances.csv; LOG base.log (appended); RES base.restart;
    /// with saved draws base_draws.csv (every used draw of every respondent).
    /// </summary>
    internal class CbcHbOutput : IDisposable
    {
        private readonly CbcHbBuild _build;
        private readonly CbcHbSettings _settings;
        private readonly HbMnlSampler _sampler;
        private readonly CultureInfo _culture;
        private readonly string _separator;
        private readonly List<(string Label, double[] Map)> _utilities;
        private readonly StreamWriter _alpha, _meanBeta, _covariances, _log, _draws;
        private readonly double[][] _betaSum, _utilitySum, _utilitySquares;
        private readonly double[,] _thetaSum;
        private readonly double[] _varianceSum;
        private int _used;

        public CbcHbOutput(CbcHbBuild build, HbMnlSampler sampler)
        {
            _build = build;
            _settings = build.Settings;
            _sampler = sampler;
            _culture = new CultureInfo(_settings.Lcid);
            _separator = _culture.TextInfo.ListSeparator;
            _utilities = build.Expansion();
            _betaSum = Enumerable.Range(0, sampler.N).Select(_ => new double[sampler.P]).ToArray();
            _utilitySum = Enumerable.Range(0, sampler.N).Select(_ => new double[_utilities.Count]).ToArray();
            _utilitySquares = Enumerable.Range(0, sampler.N).Select(_ => new double[_utilities.Count]).ToArray();
            _thetaSum = new double[sampler.Q, sampler.P];
            _varianceSum = new double[sampler.P];
            var labels = build.Labels;
            var covariates = CovariateLabels;
            _alpha = Open("ALP", "_alpha.csv", new[] { "Iteration" }.Concat(covariates.SelectMany(c => labels.Select(l => sampler.Q > 1 ? c + ": " + l : l))));
            _meanBeta = Open("BET", "_meanbeta.csv", new[] { "Iteration" }.Concat(labels));
            _covariances = Open("COV", "_covariances.csv", new[] { "Iteration" }.Concat(
                Enumerable.Range(0, labels.Length).SelectMany(a => Enumerable.Range(0, a + 1).Select(b => labels[a] + " x " + labels[b]))));
            _draws = _settings.SaveDraws ? Open(null, "_draws.csv", new[] { "Respondent", "Iteration" }.Concat(labels)) : null;
            if (_settings.Files["LOG"])
                _log = new StreamWriter(_settings.OutputBase + ".log", true, Encoding.UTF8) { NewLine = "\r\n" };
        }

        private string[] CovariateLabels => _settings.CovariateLabels ?? new[] { "Intercept" };

        private StreamWriter Open(string key, string suffix, IEnumerable<string> header)
        {
            if (key != null && !_settings.Files[key])
                return null;
            var writer = new StreamWriter(_settings.OutputBase + suffix);
            writer.WriteLine(Line(header));
            return writer;
        }

        private string Cell(string text) => text.Contains(_separator) || text.Contains("\"") ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;

        private string Line(IEnumerable<string> cells) => string.Join(_separator, cells.Select(Cell));

        private string Line(object first, IEnumerable<double> values) => Line(new[] { Convert.ToString(first, _culture) }.Concat(values.Select(v => v.ToString(_culture))));

        public void Log(string line) => _log?.WriteLine(line);

        /// <summary>The rows written after every iteration.</summary>
        public void Successive(int iteration)
        {
            var s = _sampler;
            _alpha?.WriteLine(Line(iteration, Enumerable.Range(0, s.Q * s.P).Select(x => s.Theta[x / s.P, x % s.P])));
            _meanBeta?.WriteLine(Line(iteration, Enumerable.Range(0, s.P).Select(k => s.Betas.Average(b => b[k]))));
            _covariances?.WriteLine(Line(iteration, Enumerable.Range(0, s.P).SelectMany(a => Enumerable.Range(0, a + 1).Select(b => s.D[a, b]))));
        }

        /// <summary>Adds the current draw to the point estimates (and the draws file).</summary>
        public void Use(int iteration)
        {
            var s = _sampler;
            _used++;
            for (int i = 0; i < s.N; i++)
            {
                for (int k = 0; k < s.P; k++)
                    _betaSum[i][k] += s.Betas[i][k];
                for (int u = 0; u < _utilities.Count; u++)
                {
                    double v = HbMath.Dot(_utilities[u].Map, s.Betas[i]);
                    _utilitySum[i][u] += v;
                    _utilitySquares[i][u] += v * v;
                }
                _draws?.WriteLine(Line(new[] { _build.Respondents[i].ID, iteration.ToString(_culture) }.Concat(s.Betas[i].Select(v => v.ToString(_culture)))));
            }
            for (int k = 0; k < s.P; k++)
            {
                _varianceSum[k] += s.D[k, k];
                for (int a = 0; a < s.Q; a++)
                    _thetaSum[a, k] += s.Theta[a, k];
            }
        }

        /// <summary>Writes the point estimates and the other end-of-run files.</summary>
        public void Finish(int iterations)
        {
            var s = _sampler;
            var ids = _build.Respondents.Select(r => r.ID).ToArray();
            int used = Math.Max(1, _used);
            var betas = _betaSum.Select(b => b.Select(v => v / used).ToArray()).ToArray();
            var rlh = Enumerable.Range(0, s.N).Select(i => s.Rlh(i, betas[i])).ToArray();
            var invariant = CultureInfo.InvariantCulture;
            if (_settings.Files["HBU"])
                File.WriteAllLines(_settings.OutputBase + ".hbu", new[] { _settings.Title, $"{s.N} {s.P} {(_build.HasNone ? 1 : 0)}" }.Concat(_build.Labels)
                    .Concat(Enumerable.Range(0, s.N).Select(i => string.Join(" ", new[] { ids[i].Replace(' ', '_'), rlh[i].ToString("R", invariant) }
                    .Concat(betas[i].Select(v => v.ToString("R", invariant)))))));
            var header = new[] { "Respondent", "RLH" }.Concat(_utilities.Select(u => u.Label));
            if (_settings.Files["CSV"])
                File.WriteAllLines(_settings.OutputBase + "_utilities.csv", new[] { Line(header) }.Concat(Enumerable.Range(0, s.N)
                    .Select(i => Line(ids[i], new[] { rlh[i] }.Concat(_utilitySum[i].Select(v => v / used))))));
            if (_settings.Files["STD"])
                File.WriteAllLines(_settings.OutputBase + "_stddev.csv", new[] { Line(header) }.Concat(Enumerable.Range(0, s.N)
                    .Select(i => Line(ids[i], new[] { rlh[i] }.Concat(_utilitySum[i].Select((v, u) =>
                        Math.Sqrt(Math.Max(0, _utilitySquares[i][u] / used - (v / used) * (v / used)))))))));
            if (_settings.Files["LAY"])
                WriteLayout();
            if (_settings.Files["PRC"])
                File.WriteAllLines(_settings.OutputBase + "_priorcovariances.csv", new[] { Line(new[] { "" }.Concat(_build.Labels)) }
                    .Concat(Enumerable.Range(0, s.P).Select(a => Line(_build.Labels[a], Enumerable.Range(0, s.P).Select(b => s.PriorCovariance[a, b])))));
            if (_settings.Files["SUM"])
                WriteSummary(iterations, used, rlh);
            if (_settings.Files["RES"])
                s.Save(_settings.OutputBase + ".restart", iterations);
        }

        private void WriteLayout()
        {
            var model = new AttributeModel();
            for (int a = 0; a < _build.Attributes.Length; a++)
            {
                var (label, levels, coding, level) = _build.Attributes[a];
                var attribute = new Attribute(label);
                for (int j = 0; j < levels; j++)
                    attribute.Add(new AttributeLevel(level[j].Label, level[j].Value));
                model.Add(attribute);
                model.AttributeCodingMethods[a] = _build.IsCategorical(a) ? AttributeCodingMethod.PartWorth
                    : coding == AttributeCodingMethod.Exclude || coding == AttributeCodingMethod.UserItem ? coding : AttributeCodingMethod.Linear;
            }
            model.Interactions.AddRange(_build.Interactions.Select(i => new AttributeInteraction(i.A1, i.A2)));
            OnlineSimulatorLayoutFileWriter.Create(_settings.OutputBase + "_layout.labels", "CBC/HB", Path.GetFileName(_settings.OutputBase), "Respondent", "RLH", null, model, _build.HasNone);
        }

        private void WriteSummary(int iterations, int used, double[] rlh)
        {
            var s = _sampler;
            var text = new StringBuilder();
            text.AppendLine(_settings.Title);
            text.AppendLine($"Respondents: {s.N}   Parameters: {s.P}   Iterations: {iterations} ({_settings.BurnIn} burn-in)   Draws used: {_used}");
            text.AppendLine($"Mean RLH: {rlh.Average():F4}   Last acceptance: {s.Acceptance:P1}   Jump size: {s.Jump:F4}");
            text.AppendLine();
            text.AppendLine("Population estimates (means of the used draws)");
            text.AppendLine("Parameter".PadRight(40) + string.Concat(CovariateLabels.Select(c => c.PadLeft(14))) + "Variance".PadLeft(14));
            for (int k = 0; k < s.P; k++)
                text.AppendLine(_build.Labels[k].PadRight(40) + string.Concat(Enumerable.Range(0, s.Q).Select(a => (_thetaSum[a, k] / used).ToString("F4", _culture).PadLeft(14)))
                    + (_varianceSum[k] / used).ToString("F4", _culture).PadLeft(14));
            File.WriteAllText(_settings.OutputBase + "_summary.txt", text.ToString());
        }

        public void Dispose()
        {
            foreach (var writer in new[] { _alpha, _meanBeta, _covariances, _log, _draws })
                writer?.Dispose();
        }
    }
}
