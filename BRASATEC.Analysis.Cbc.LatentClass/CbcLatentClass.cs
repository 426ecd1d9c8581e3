/*
 * Reads coded respondents from the build file provider, checks that they match the project's
 * attributes, turns the settings' constraints into inequality rows, and fits a latent class logit
 * for every group count from the minimum to the maximum. Run drives the loop over group counts and
 * replications. Fit alternates MStep and EStep on shared arrays of posteriors, shares and group
 * utilities, which both update in place. Objective supplies the likelihood, gradient and
 * information used by the Newton step and by the common scale search. The best replication of each
 * group count goes into the results, together with the null log-likelihood and the number of
 * constraint rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Cbc.LatentClass
{
    /// <summary>
    /// Latent class multinomial logit estimated by EM. For each number of groups the estimation
    /// starts from random group memberships as often as the replications say, iterates until the
    /// log-likelihood changes by less than the convergence limit (or the iterations run out) and
    /// keeps the replication with the best log-likelihood. Each M step moves every group's
    /// utilities by one Newton step (halved until the weighted log-likelihood does not fall), then
    /// projects them onto the constraints and, if asked, onto a scale common to all groups.
    /// </summary>
    public class CbcLatentClass
    {
        /// <summary>
        /// Longest Newton step allowed; a longer step is first shortened to this Euclidean length
        /// and then halved as needed.
        /// </summary>
        private const double MaxStep = 10.0;
        private readonly CbcLatentClassBuildFileDataProvider _provider;
        private readonly ICbcLatentClassSettings _settings;
        /// <summary>
        /// Set at the start of Run and read by every later step of the estimation.
        /// </summary>
        private IList<CbcLatentClassRespondent> _data;
        /// <summary>
        /// Built once per run; every row a asks for a'beta &gt;= 0.
        /// </summary>
        private double[][] _constraints;
        /// <summary>
        /// Shared by every fit of the run, so the report throttle spans replications and group
        /// counts.
        /// </summary>
        private readonly System.Diagnostics.Stopwatch _sinceReport = System.Diagnostics.Stopwatch.StartNew();

        public CbcLatentClass(CbcLatentClassBuildFileDataProvider provider, ICbcLatentClassSettings settings)
        {
            _provider = provider;
            _settings = settings;
        }

        /// <summary>Runs on a worker thread; errors and cancellation come back in the result's status.</summary>
        public Task<CbcLatentClassEstimateResult> Estimate(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken) =>
            Task.Run(() => Run(progress, cancellationToken));

        private CbcLatentClassEstimateResult Run(IProgress<ProgressUpdate> progress, CancellationToken token)
        {
            try
            {
                _data = _provider.Respondents;
                int min = _settings.MinGroups, max = _settings.MaxGroups;
                if (_data.Count == 0)
                    throw new InvalidOperationException("There are no respondents to estimate.");
                if (min < 1 || max < min)
                    throw new InvalidOperationException("The minimum and maximum numbers of groups are not valid.");
                // Every row of the expansion matrix must be as long as the build's parameter list,
                // or the run stops with a mismatch error.
                if (EffectsCodingHelpers.GetExpansionMatrix(_settings.Attributes, _provider.Coding, _provider.HasNone, false).Any(r => r.Length != _provider.ParameterLabels.Length))
                    throw new InvalidOperationException("The build file does not match the attributes of the project.");
                _constraints = ConstraintRows();
                // A seed of 0 takes the tick count, so random starts differ from run to run; any
                // other seed repeats the same starts.
                var random = new Random(_settings.RandomSeed == 0 ? Environment.TickCount : _settings.RandomSeed);
                // Total replications over all group counts, used to scale progress; groups 1 to 3
                // with 5 replications give 1 + 5 + 5 = 11.
                int total = Enumerable.Range(min, max - min + 1).Sum(Replications), done = 0;
                var solutions = new List<CbcLatentClassSolution>();
                for (int groups = min; groups <= max; groups++)
                {
                    CbcLatentClassSolution best = null;
                    for (int replication = 1; replication <= Replications(groups); replication++, done++)
                    {
                        var solution = Fit(groups, replication, random, progress, token, done, total);
                        // Replications are compared by their final log-likelihood alone.
                        if (best == null || solution.LogLikelihood > best.LogLikelihood)
                            best = solution;
                    }
                    solutions.Add(best);
                }
                progress?.Report(new ProgressUpdate(1.0, "Estimation finished."));
                return new CbcLatentClassEstimateResult(OperationResultStatus.Success, null,
                    new CbcLatentClassResults(_settings, _provider.Coding, _provider.HasNone, _data, solutions, NullLogLikelihood(), _constraints.Length));
            }
            catch (OperationCanceledException)
            {
                // Cancellation thrown by the token check in Fit ends the whole run and discards
                // the group counts already finished.
                return new CbcLatentClassEstimateResult(OperationResultStatus.Cancelled, null, null);
            }
            catch (Exception e)
            {
                return new CbcLatentClassEstimateResult(OperationResultStatus.Error, e.Message, null);
            }
        }

        /// <summary>One group has a single solution, so it needs one start.</summary>
        private int Replications(int groups) => groups == 1 ? 1 : Math.Max(1, _settings.NumReplications);

        private CbcLatentClassSolution Fit(int groups, int replication, Random random, IProgress<ProgressUpdate> progress, CancellationToken token, int done, int total)
        {
            int parameters = _provider.ParameterLabels.Length;
            // Each respondent starts with random memberships that sum to 1; utilities start at
            // zero, so the first M step is driven by these random weights alone.
            var posteriors = _data.Select(r => Normalize(Enumerable.Range(0, groups).Select(k => random.NextDouble()).ToArray())).ToArray();
            var betas = Enumerable.Range(0, groups).Select(k => new double[parameters]).ToArray();
            var shares = new double[groups];
            // Starting at negative infinity keeps the first iteration from counting as converged.
            double ll = double.NegativeInfinity;
            int iteration = 0;
            while (iteration < _settings.MaxIterations)
            {
                token.ThrowIfCancellationRequested();
                iteration++;
                MStep(betas, shares, posteriors);
                double next = EStep(betas, shares, posteriors);
                // Convergence compares the mixture log-likelihood of successive iterations; if
                // MaxIterations comes first, the last values are returned.
                bool converged = Math.Abs(next - ll) < _settings.ConvergenceLimit;
                ll = next;
                // At most ten reports a second, so a fast estimation does not flood the receiver.
                if (progress != null && _sinceReport.ElapsedMilliseconds >= 100)
                {
                    _sinceReport.Restart();
                    // Counts finished replications plus this one's share of the iteration limit:
                    // replication 5 of 11 at iteration 50 of 100 reports (4 + 0.5) / 11.
                    progress.Report(new ProgressUpdate((done + (double)iteration / _settings.MaxIterations) / total,
                        $"{groups} groups, replication {replication}: iteration {iteration}, log-likelihood {ll:F4}"));
                }
                if (converged)
                    break;
            }
            return new CbcLatentClassSolution
            {
                Groups = groups,
                Replication = replication,
                Iterations = iteration,
                LogLikelihood = ll,
                Shares = shares,
                Coefficients = betas,
                Posteriors = posteriors
            };
        }

        private void MStep(double[][] betas, double[] shares, double[][] posteriors)
        {
            // Each share is the group's posterior weight over the total respondent weight, so the
            // shares sum to 1 because every respondent's posteriors do.
            double total = _data.Sum(r => r.Weight);
            for (int k = 0; k < betas.Length; k++)
            {
                var weights = GroupWeights(posteriors, k);
                shares[k] = weights.Sum() / total;
                // Only one Newton step per EM iteration, followed by projection onto the
                // constraints.
                betas[k] = NewtonStep(betas[k], weights);
                Project(betas[k]);
            }
            if (_settings.UseScaleConstraints && betas.Length > 1)
                CommonScale(betas, posteriors);
        }

        /// <summary>Posterior memberships, the log-likelihood of the mixture returned.</summary>
        private double EStep(double[][] betas, double[] shares, double[][] posteriors)
        {
            double ll = 0;
            for (int i = 0; i < _data.Count; i++)
            {
                // Logs with the largest term subtracted avoid underflow of a product over many
                // sets; a share of 0 gives a log of negative infinity and a posterior of 0 for
                // that group.
                var log = betas.Select((b, k) => Math.Log(shares[k]) + LogLikelihood(_data[i], b)).ToArray();
                double max = log.Max();
                double sum = log.Sum(v => Math.Exp(v - max));
                for (int k = 0; k < log.Length; k++)
                    posteriors[i][k] = Math.Exp(log[k] - max) / sum;
                // max + log(sum) is the log of the respondent's mixture likelihood, weighted by
                // the respondent's weight.
                ll += _data[i].Weight * (max + Math.Log(sum));
            }
            return ll;
        }

        private double[] GroupWeights(double[][] posteriors, int group) =>
            _data.Select((r, i) => r.Weight * posteriors[i][group]).ToArray();

        /// <summary>
        /// Set weight times the Y-weighted log probabilities, summed over sets; with 0/1 answers
        /// this is the log probability of the chosen concept.
        /// </summary>
        private static double LogLikelihood(CbcLatentClassRespondent respondent, double[] beta) =>
            respondent.Sets.Sum(s => s.Weight * LogProbabilities(s, beta).Select((lp, c) => s.Y[c] * lp).Sum());

        private static double[] LogProbabilities(CbcLatentClassChoiceSet set, double[] beta)
        {
            // Log-sum-exp with the largest utility subtracted: utilities 0 and ln 3 give log
            // probabilities ln 0.25 and ln 0.75.
            var u = set.X.Select(x => Dot(x, beta)).ToArray();
            double max = u.Max();
            double log = max + Math.Log(u.Sum(v => Math.Exp(v - max)));
            return u.Select(v => v - log).ToArray();
        }

        /// <summary>
        /// The weighted log-likelihood of one group's utilities; with <paramref name="gradient"/>
        /// also its gradient and information matrix (the negative Hessian).
        /// </summary>
        private double Objective(double[] beta, double[] weights, double[] gradient, double[,] information)
        {
            double q = 0;
            int parameters = beta.Length;
            for (int i = 0; i < _data.Count; i++)
            {
                // Respondents with no weight in this group add nothing and are skipped.
                if (weights[i] == 0)
                    continue;
                foreach (var set in _data[i].Sets)
                {
                    // answered is the total of Y, 1 for a single choice, and scales the expected
                    // terms so the gradient is w times the sum of Y x minus answered times the
                    // mean x.
                    double w = weights[i] * set.Weight, answered = set.Y.Sum();
                    var lp = LogProbabilities(set, beta);
                    q += w * lp.Select((v, c) => set.Y[c] * v).Sum();
                    if (gradient == null)
                        continue;
                    var mean = new double[parameters];
                    for (int c = 0; c < set.X.Length; c++)
                    {
                        double p = Math.Exp(lp[c]);
                        for (int j = 0; j < parameters; j++)
                        {
                            mean[j] += p * set.X[c][j];
                            gradient[j] += w * set.Y[c] * set.X[c][j];
                            for (int l = 0; l <= j; l++)
                                information[j, l] += w * answered * p * set.X[c][j] * set.X[c][l];
                        }
                    }
                    // Per set, the information is w times answered times the covariance of x under
                    // the choice probabilities, E[xx'] less mean mean'.
                    for (int j = 0; j < parameters; j++)
                    {
                        gradient[j] -= w * answered * mean[j];
                        for (int l = 0; l <= j; l++)
                            information[j, l] -= w * answered * mean[j] * mean[l];
                    }
                }
            }
            if (information != null)
                for (int j = 0; j < parameters; j++)
                    for (int l = 0; l < j; l++)
                        information[l, j] = information[j, l];
            return q;
        }

        private double[] NewtonStep(double[] beta, double[] weights)
        {
            int parameters = beta.Length;
            var gradient = new double[parameters];
            var information = new double[parameters, parameters];
            double q = Objective(beta, weights, gradient, information);
            // A slight ridge keeps the system solvable when a parameter is not identified in a group.
            for (int j = 0; j < parameters; j++)
                information[j, j] += 1e-6 * (1 + information[j, j]);
            var step = Solve(information, gradient);
            double norm = Math.Sqrt(Dot(step, step));
            // A step of length 25 starts at t = 0.4.
            double t = norm > MaxStep ? MaxStep / norm : 1.0;
            // Up to 30 halvings; the first point whose objective is at least the current one is
            // taken, and if none is, beta stays unchanged, so this step never lowers the group's
            // likelihood.
            for (int halving = 0; halving < 30; halving++, t /= 2)
            {
                var next = beta.Select((b, j) => b + t * step[j]).ToArray();
                if (Objective(next, weights, null, null) >= q)
                    return next;
            }
            return beta;
        }

        /// <summary>Keeps each group's direction and gives all groups the one length that fits them best.</summary>
        private void CommonScale(double[][] betas, double[][] posteriors)
        {
            // Searches for the one scale s that maximises the summed weighted log-likelihood of s
            // times every group's unit direction, by Newton steps on s: first is the derivative
            // and second the negative second derivative.
            var lengths = betas.Select(b => Math.Sqrt(Dot(b, b))).ToArray();
            var directions = betas.Select((b, k) => b.Select(v => lengths[k] > 0 ? v / lengths[k] : 0).ToArray()).ToArray();
            var weights = Enumerable.Range(0, betas.Length).Select(k => GroupWeights(posteriors, k)).ToArray();
            // Starts from the mean length; a group with all-zero utilities keeps a zero direction.
            double scale = lengths.Average();
            for (int step = 0; step < 20 && scale > 0; step++)
            {
                double first = 0, second = 0;
                for (int k = 0; k < betas.Length; k++)
                {
                    int parameters = betas[k].Length;
                    var gradient = new double[parameters];
                    var information = new double[parameters, parameters];
                    Objective(directions[k].Select(v => v * scale).ToArray(), weights[k], gradient, information);
                    first += Dot(directions[k], gradient);
                    for (int j = 0; j < parameters; j++)
                        for (int l = 0; l < parameters; l++)
                            second += directions[k][j] * information[j, l] * directions[k][l];
                }
                // Stops when the curvature is not positive, since the Newton update would no
                // longer point uphill.
                if (second <= 0)
                    break;
                // A step may at most halve the scale, so it stays positive; the search stops once
                // the relative change is below 1e-9 or after 20 steps.
                double next = Math.Max(scale + first / second, scale / 2);
                bool done = Math.Abs(next - scale) < 1e-9 * scale;
                scale = next;
                if (done)
                    break;
            }
            // Scaling by a positive number keeps every a'b >= 0 that held before.
            for (int k = 0; k < betas.Length; k++)
                betas[k] = directions[k].Select(v => v * scale).ToArray();
        }

        /// <summary>Alternating projections onto the half-spaces a'b &gt;= 0 of the constraints.</summary>
        private void Project(double[] beta)
        {
            // Moves beta onto the boundary of each violated half-space in turn, until a full pass
            // finds none violated or after 100 passes: a = (1, -1) and beta = (0, 2) give f = -1
            // and beta = (1, 1).
            for (int pass = 0; pass < 100 && _constraints.Length > 0; pass++)
            {
                bool feasible = true;
                foreach (var a in _constraints)
                {
                    double v = Dot(a, beta);
                    // The tiny tolerance keeps round-off from counting a point on the boundary as
                    // a violation.
                    if (v >= -1e-12)
                        continue;
                    feasible = false;
                    double f = v / Dot(a, a);
                    for (int j = 0; j < beta.Length; j++)
                        beta[j] -= f * a[j];
                }
                if (feasible)
                    return;
            }
        }

        /// <summary>Each usable constraint as a row a with a'b &gt;= 0; constraints on missing or unsuited attributes are left out.</summary>
        private double[][] ConstraintRows()
        {
            var model = _settings.Attributes;
            var offsets = EffectsCodingHelpers.GetColumnOffsets(model);
            Func<int, bool, bool> suits = (a, levelCoded) => a >= 0 && a < model.Count && model.AttributeCodingMethods[a] != AttributeCodingMethod.Exclude
                && EffectsCodingHelpers.IsLevelCoded(model.AttributeCodingMethods[a]) == levelCoded;
            var rows = new List<double[]>();
            foreach (var c in _settings.Constraints ?? new CbcConstraint[0])
            {
                var row = new double[_provider.ParameterLabels.Length];
                // GreaterThan keeps the row's orientation and any other comparator flips it; Level
                // rows do not use the sign.
                double sign = c.Comparator == CbcConstraintComparator.GreaterThan ? 1 : -1;
                switch (c.Type)
                {
                    case CbcConstraintType.Level:
                        // Needs a level-coded attribute and two distinct level indices in
                        // 0..Count-1; any other constraint is dropped rather than failing.
                        if (!suits(c.Attribute, true) || c.Level1 == c.Level2 || Math.Min(c.Level1, c.Level2) < 0 || Math.Max(c.Level1, c.Level2) >= model[c.Attribute].Count)
                            continue;
                        var levels = EffectsCodingHelpers.GetLevelColumns(model, _provider.Coding, c.Attribute);
                        // The row is the difference of both levels' coded columns, so a'b is the
                        // utility of Level1 less that of Level2.
                        for (int j = 0; j < levels[0].Length; j++)
                            row[offsets[c.Attribute] + j] = levels[c.Level1][j] - levels[c.Level2][j];
                        break;
                    case CbcConstraintType.Linear:
                        if (!suits(c.Attribute, false))
                            continue;
                        row[offsets[c.Attribute]] = sign;
                        break;
                    // Any other type compares two linear attributes' coefficients, asking sign
                    // times (first - second) >= 0.
                    default:
                        if (!suits(c.Attribute, false) || !suits(c.Attribute2, false) || c.Attribute == c.Attribute2)
                            continue;
                        row[offsets[c.Attribute]] = sign;
                        row[offsets[c.Attribute2]] = -sign;
                        break;
                }
                rows.Add(row);
            }
            return rows.ToArray();
        }

        /// <summary>Log-likelihood with all utilities zero.</summary>
        private double NullLogLikelihood() =>
            _data.Sum(r => r.Weight * r.Sets.Sum(s => s.Weight * s.Y.Sum() * Math.Log(1.0 / s.X.Length)));

        private static double[] Normalize(double[] values)
        {
            double sum = values.Sum();
            for (int i = 0; i < values.Length; i++)
                values[i] /= sum;
            return values;
        }

        /// <summary>
        /// Runs over the length of a, so b must be at least as long.
        /// </summary>
        internal static double Dot(double[] a, double[] b)
        {
            double sum = 0;
            for (int i = 0; i < a.Length; i++)
                sum += a[i] * b[i];
            return sum;
        }

        /// <summary>Gaussian elimination with partial pivoting (the matrix is copied).</summary>
        private static double[] Solve(double[,] matrix, double[] vector)
        {
            int n = vector.Length;
            var a = (double[,])matrix.Clone();
            var b = (double[])vector.Clone();
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < n; row++)
                    if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col]))
                        pivot = row;
                // A zero pivot column is skipped, and back substitution later sets that unknown to
                // 0, so a singular system still returns a vector.
                if (a[pivot, col] == 0)
                    continue;
                for (int j = 0; j < n; j++)
                {
                    double tmp = a[col, j]; a[col, j] = a[pivot, j]; a[pivot, j] = tmp;
                }
                double t = b[col]; b[col] = b[pivot]; b[pivot] = t;
                for (int row = col + 1; row < n; row++)
                {
                    double f = a[row, col] / a[col, col];
                    for (int j = col; j < n; j++)
                        a[row, j] -= f * a[col, j];
                    b[row] -= f * b[col];
                }
            }
            var x = new double[n];
            for (int row = n - 1; row >= 0; row--)
            {
                double sum = b[row];
                for (int j = row + 1; j < n; j++)
                    sum -= a[row, j] * x[j];
                x[row] = a[row, row] == 0 ? 0 : sum / a[row, row];
            }
            return x;
        }
    }
}
