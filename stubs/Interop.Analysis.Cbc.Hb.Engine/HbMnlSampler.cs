// Stands in for the CBC/HB estimation engine COM server (CoCbcHbEngine): the hierarchical Bayes sampler.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using static Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine.HbMath;

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// Hierarchical Bayes for the multinomial logit: each iteration draws every respondent's betas by a
    /// Metropolis-Hastings random walk (jump size adapted toward the target acceptance; draws that break
    /// a constraint are rejected), the upper-level mean (alpha, or the covariate regression) by a Gibbs
    /// draw, and the covariance of the betas from the inverse Wishart with the prior degrees of freedom
    /// and prior covariance.
    /// </summary>
    internal class HbMnlSampler
    {
        private readonly CbcHbBuild _build;
        private readonly HbMath _math;
        private readonly List<double[]> _constraints;
        private readonly double[][] _z;
        private readonly double[] _ll, _answers;
        private readonly double[,] _priorScale;
        private readonly double _priorDf, _target;

        public readonly int N, P, Q;
        public readonly double[][] Betas;
        public double[,] Theta, D;
        public readonly double[,] PriorCovariance;
        public double Jump = 0.1, Acceptance;

        public HbMnlSampler(CbcHbBuild build, HbMath math)
        {
            var s = build.Settings;
            _build = build;
            _math = math;
            N = build.Respondents.Count;
            P = build.Labels.Length;
            if (N == 0 || P == 0)
                throw new InvalidOperationException("The build file holds no respondents or no parameters to estimate.");
            _z = build.Respondents.Select(r => r.Covariates.Length > 0 ? r.Covariates : new[] { 1.0 }).ToArray();
            Q = _z[0].Length;
            PriorCovariance = s.PriorCovariance ?? new double[P, P];
            if (PriorCovariance.GetLength(0) != P)
                throw new InvalidOperationException($"The prior covariance matrix has {PriorCovariance.GetLength(0)} rows; the build has {P} parameters.");
            _priorDf = s.PriorDf + P;
            _priorScale = new double[P, P];
            for (int i = 0; i < P; i++)
            {
                if (s.PriorCovariance == null)
                    PriorCovariance[i, i] = s.PriorVariance;
                for (int j = 0; j < P; j++)
                    _priorScale[i, j] = PriorCovariance[i, j] * _priorDf;
            }
            _target = s.TargetAcceptance;
            _constraints = build.ConstraintRows();
            Betas = Enumerable.Range(0, N).Select(_ => new double[P]).ToArray();
            Theta = new double[Q, P];
            D = (double[,])PriorCovariance.Clone();
            _ll = Enumerable.Range(0, N).Select(i => LogLikelihood(i, Betas[i])).ToArray();
            _answers = build.Respondents.Select(r => r.Sets.Sum(t => t.Weight * t.Y.Sum())).ToArray();
        }

        public double LogLikelihood(int i, double[] beta)
        {
            double ll = 0;
            foreach (var (w, x, y) in _build.Respondents[i].Sets)
            {
                var v = x.Select(row => Dot(row, beta)).ToArray();
                double max = v.Max(), lse = max + Math.Log(v.Sum(u => Math.Exp(u - max)));
                for (int c = 0; c < v.Length; c++)
                    ll += w * y[c] * (v[c] - lse);
            }
            return ll;
        }

        /// <summary>Root likelihood: the geometric mean probability of the answers.</summary>
        public double Rlh(int i, double[] beta) => _answers[i] > 0 ? Math.Exp(LogLikelihood(i, beta) / _answers[i]) : 0;

        public double MeanRlh => Enumerable.Range(0, N).Average(i => _answers[i] > 0 ? Math.Exp(_ll[i] / _answers[i]) : 0);

        /// <summary>The upper-level mean of respondent i.</summary>
        public double[] Mean(int i) => Multiply(Transpose(Theta), _z[i]);

        public void Iterate()
        {
            var dInverse = Inverse(D);
            var l = Cholesky(D);
            int accepted = 0;
            for (int i = 0; i < N; i++)
            {
                var mean = Mean(i);
                var step = Multiply(l, _math.Normals(P));
                var candidate = Betas[i].Select((b, k) => b + Jump * step[k]).ToArray();
                if (_constraints.Any(g => Dot(g, candidate) < 0))
                    continue;
                double ll = LogLikelihood(i, candidate);
                double ratio = ll - _ll[i] - 0.5 * (Quadratic(dInverse, candidate, mean) - Quadratic(dInverse, Betas[i], mean));
                if (Math.Log(_math.Uniform()) < ratio)
                {
                    Betas[i] = candidate;
                    _ll[i] = ll;
                    accepted++;
                }
            }
            Acceptance = (double)accepted / N;
            Jump *= Acceptance > _target ? 1.1 : 0.9;
            DrawTheta(dInverse, l);
            var scale = (double[,])_priorScale.Clone();
            for (int i = 0; i < N; i++)
            {
                var mean = Mean(i);
                for (int a = 0; a < P; a++)
                    for (int b = 0; b < P; b++)
                        scale[a, b] += (Betas[i][a] - mean[a]) * (Betas[i][b] - mean[b]);
            }
            D = _math.InverseWishart(_priorDf + N, scale);
        }

        private static double Quadratic(double[,] m, double[] x, double[] mean)
        {
            var d = x.Select((v, k) => v - mean[k]).ToArray();
            return Dot(d, Multiply(m, d));
        }

        private void DrawTheta(double[,] dInverse, double[,] l)
        {
            var s = _build.Settings;
            if (s.AlphaMeans != null && Q == 1)
            {
                // Custom prior: alpha ~ N(means, variances) combined with the betas' mean.
                var priorPrecision = Inverse(s.AlphaVariances);
                var precision = new double[P, P];
                for (int a = 0; a < P; a++)
                    for (int b = 0; b < P; b++)
                        precision[a, b] = N * dInverse[a, b] + priorPrecision[a, b];
                var sum = Enumerable.Range(0, P).Select(k => Betas.Sum(b => b[k])).ToArray();
                var v = Inverse(precision);
                var rhs = Multiply(dInverse, sum).Zip(Multiply(priorPrecision, s.AlphaMeans), (x, y) => x + y).ToArray();
                var draw = Multiply(v, rhs).Zip(Multiply(Cholesky(v), _math.Normals(P)), (x, y) => x + y).ToArray();
                for (int k = 0; k < P; k++)
                    Theta[0, k] = draw[k];
                return;
            }
            // Multivariate regression of the betas on the covariates (the intercept alone without them).
            var ztz = new double[Q, Q];
            var ztb = new double[Q, P];
            for (int i = 0; i < N; i++)
                for (int a = 0; a < Q; a++)
                {
                    for (int b = 0; b < Q; b++)
                        ztz[a, b] += _z[i][a] * _z[i][b];
                    for (int k = 0; k < P; k++)
                        ztb[a, k] += _z[i][a] * Betas[i][k];
                }
            for (int a = 1; a < Q; a++)
                ztz[a, a] += 0.01; // a weak prior keeps few respondents' covariates solvable
            var inverse = Inverse(ztz);
            var e = new double[Q, P];
            for (int a = 0; a < Q; a++)
                for (int k = 0; k < P; k++)
                    e[a, k] = _math.Normal();
            var hat = Multiply(inverse, ztb);
            var noise = Multiply(Multiply(Cholesky(inverse), e), Transpose(l));
            for (int a = 0; a < Q; a++)
                for (int k = 0; k < P; k++)
                    hat[a, k] += noise[a, k];
            Theta = hat;
        }

        /// <summary>
        /// Restart file: a line "respondents parameters covariates iterations 0", then per respondent
        /// its ID and betas, the Q rows of alpha, the P rows of the covariance, and the jump size
        /// (space-separated, invariant culture).
        /// </summary>
        public void Save(string file, int iterations)
        {
            var c = CultureInfo.InvariantCulture;
            string Row(IEnumerable<double> v) => string.Join(" ", v.Select(x => x.ToString("R", c)));
            var lines = new List<string> { $"{N} {P} {Q} {iterations} 0" };
            lines.AddRange(Enumerable.Range(0, N).Select(i => _build.Respondents[i].ID.Replace(' ', '_') + " " + Row(Betas[i])));
            lines.AddRange(Enumerable.Range(0, Q).Select(a => Row(Enumerable.Range(0, P).Select(k => Theta[a, k]))));
            lines.AddRange(Enumerable.Range(0, P).Select(a => Row(Enumerable.Range(0, P).Select(k => D[a, k]))));
            lines.Add(Jump.ToString("R", c));
            File.WriteAllLines(file, lines);
        }

        /// <summary>Starts from a restart file's state; its iteration count, or 0 when it does not fit this build.</summary>
        public int Restore(string file)
        {
            var lines = File.ReadAllLines(file);
            var head = lines[0].Split(' ').Select(int.Parse).ToArray();
            if (head[0] != N || head[1] != P || head[2] != Q || lines.Length < 2 + N + Q + P)
                return 0;
            double[] Row(string line, int skip) => line.Split(' ').Skip(skip).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            for (int i = 0; i < N; i++)
            {
                Betas[i] = Row(lines[1 + i], 1);
                _ll[i] = LogLikelihood(i, Betas[i]);
            }
            for (int a = 0; a < Q + P; a++)
            {
                var row = Row(lines[1 + N + a], 0);
                for (int k = 0; k < P; k++)
                    if (a < Q) Theta[a, k] = row[k]; else D[a - Q, k] = row[k];
            }
            Jump = double.Parse(lines[1 + N + Q + P], CultureInfo.InvariantCulture);
            return head[3];
        }
    }
}
