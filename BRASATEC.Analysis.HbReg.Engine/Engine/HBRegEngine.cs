/*
 * Fits per-respondent regression coefficients by Gibbs sampling. Estimate first reduces every
 * respondent's tasks to X'X, X'y and y'y, then repeats a sweep that draws the betas, the error
 * variance, Theta and D in that order, each given the latest values of the rest. Upper gives a
 * respondent's upper-level mean, and DrawNormal or DrawConstrained draws the betas. Dot, Numbers
 * and Csv build the sums and the CSV text. Saved draws feed running sums, from which point
 * estimates and standard deviations are written after the loop, while progress and cancellation go
 * through IHBProgress on every iteration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Analysis.Build.HbReg;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.HbReg.Engine
{
    /// <summary>
    /// Hierarchical Bayes linear regression. Each task of respondent i has y = x'beta_i + e with
    /// e ~ N(0, s2); the betas are beta_i ~ N(Theta'z_i, D), z_i the coded covariates (the
    /// intercept alone without covariates). A Gibbs sampler draws in turn every beta_i (coordinate by
    /// coordinate within the constraints when there are any), s2 (inverse gamma), Theta (normal under
    /// a flat prior) and D (inverse Wishart with prior degrees of freedom betas + prior df and scale
    /// that many times the prior covariance: the prior variance times the identity, or the custom
    /// matrix). After the burn-in every SkipDraws-th draw is saved.
    /// </summary>
    public static class HBRegEngine
    {
        /// <summary>
        /// Prior of the error variance: with df 2 and scale 1, each s2 draw divides (2 + sse)/2 by
        /// a Gamma draw of shape (2 + tasks)/2.
        /// </summary>
        private const double ErrorPriorDf = 2.0;
        private const double ErrorPriorScale = 1.0;
        /// <summary>
        /// Numbers are written with the invariant culture, so the decimal point never collides with
        /// the CSV comma.
        /// </summary>
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>Fills <paramref name="files"/> with temporary output files under the option keys and <paramref name="report"/> with the summary.</summary>
        public static OperationResult Estimate<T>(T data, IHBProgress progress, ref Dictionary<string, string> files, ref string report) where T : IDataProvider, ISettings
        {
            int n = data.RespondentCount, k = data.VariableCount;
            string[] labels = data.VariableLabels.ToArray();
            // Without covariates every z_i is the single value 1, so Theta has one row and is the
            // mean of the betas.
            string[] covariateLabels = data.UseCovariates ? data.CovariateLabels.ToArray() : new[] { "Intercept" };
            // Example: 1000 burn-in iterations, 100 saved draws and SkipDraws 10 give a total of
            // 2000 iterations.
            int q = covariateLabels.Length, burnIn = data.BurnInIterations, total = burnIn + data.SavedDrawCount * data.SkipDraws;
            // A null list becomes empty, which selects the unconstrained joint draw of each beta.
            int[][] constraints = data.Constraints ?? new int[0][];
            var rnd = new HBRandom(data.RandomSeed);
            DateTime started = DateTime.Now;

            // Each respondent enters through X'X, X'y and y'y.
            var ids = new string[n];
            var z = new double[n][];
            var xtx = new double[n][,];
            var xty = new double[n][];
            var yty = new double[n];
            // Grand sums over all tasks of all respondents give the total sum of squares, used for
            // R-squared and for the starting s2.
            double sumY = 0, sumY2 = 0;
            int tasks = 0;
            for (int i = 0; i < n; i++)
            {
                BuildRespondent r = data.GetRespondent(i);
                ids[i] = r.ID;
                z[i] = data.UseCovariates ? r.Covariates : new[] { 1.0 };
                xtx[i] = new double[k, k];
                xty[i] = new double[k];
                // Each task t adds its row X[t] (k entries) and its response Y[t]; the raw rows
                // are not used again after this loop.
                for (int t = 0; t < r.Y.Length; t++)
                {
                    for (int a = 0; a < k; a++)
                    {
                        xty[i][a] += r.X[t][a] * r.Y[t];
                        for (int b = 0; b < k; b++)
                            xtx[i][a, b] += r.X[t][a] * r.X[t][b];
                    }
                    yty[i] += r.Y[t] * r.Y[t];
                    sumY += r.Y[t];
                    sumY2 += r.Y[t] * r.Y[t];
                    tasks++;
                }
            }
            // Example: responses 1, 2 and 3 give sumY 6, sumY2 14 and sst 14 - 36/3 = 2.
            double sst = sumY2 - sumY * sumY / tasks;

            // Without a custom matrix the prior covariance has PriorVariance on the diagonal and
            // zero elsewhere.
            double[,] prior = data.CustomPriorCovarianceMatrix ? data.PriorCovarianceMatrixInfo.GetPriorCovarianceMatrix() : new double[k, k];
            if (!data.CustomPriorCovarianceMatrix)
                for (int a = 0; a < k; a++)
                    prior[a, a] = data.PriorVariance;
            // Example: k = 3 and prior df 5 give df 8, so a prior variance of 2 puts 16 on the
            // diagonal of the inverse Wishart scale.
            double df = k + data.PriorDegreesOfFreedom;
            var priorScale = new double[k, k];
            for (int a = 0; a < k; a++)
                for (int b = 0; b < k; b++)
                    priorScale[a, b] = df * prior[a, b];

            // Z'Z, its inverse and the Cholesky factor of that inverse do not change between
            // iterations, so they are computed once for all Theta draws.
            var ztz = new double[q, q];
            for (int i = 0; i < n; i++)
                for (int a = 0; a < q; a++)
                    for (int b = 0; b < q; b++)
                        ztz[a, b] += z[i][a] * z[i][b];
            double[,] ztzInverse = HBMatrix.Inverse(ztz);
            double[,] ztzFactor = HBMatrix.Cholesky(ztzInverse);

            var betas = new double[n][];
            // Per-respondent sums of the saved betas and of their squares; the posterior means and
            // standard deviations are derived from them after the loop.
            var sum = new double[n][];
            var sumSq = new double[n][];
            for (int i = 0; i < n; i++)
            {
                betas[i] = new double[k];
                sum[i] = new double[k];
                sumSq[i] = new double[k];
            }
            var theta = new double[q, k];
            // D starts at the prior covariance, and dInverse must exist before the first beta
            // draw.
            double[,] d = (double[,])prior.Clone(), dInverse = HBMatrix.Inverse(prior);
            // s2 starts at the sample variance of all responses, or at 1 when there are fewer than
            // two tasks or no spread.
            double s2 = tasks > 1 && sst > 0 ? sst / (tasks - 1) : 1.0;
            double rsq = 0, rms = 0;
            double[] average = new double[k], ema = null;
            int saved = 0;

            var writers = new Dictionary<string, StreamWriter>();
            // A copy of the ref parameter is needed because a local function cannot capture a ref
            // parameter; both refer to the same dictionary.
            var paths = files;
            // Returns null when that output is off, so every later write uses ?.; each writer it
            // opens goes into writers, which the finally block disposes.
            StreamWriter Open(string key, bool on, string header)
            {
                if (!on)
                    return null;
                paths[key] = Path.GetTempFileName();
                var writer = writers[key] = new StreamWriter(paths[key], false, Encoding.UTF8);
                if (header != null)
                    writer.WriteLine(header);
                return writer;
            }
            // The lower triangle row by row, in the same order as the COV rows: labels A and B
            // give A x A, B x A, B x B.
            string covHeader = string.Join(",", Enumerable.Range(0, k).SelectMany(a => Enumerable.Range(0, a + 1).Select(b => Csv(labels[a] + " x " + labels[b]))));
            try
            {
                // Draw rows are written only when both SaveRandomDraws and DRA are set.
                StreamWriter draws = Open("DRA", data.SaveRandomDraws && data.DRA, "Respondent,Draw," + string.Join(",", labels.Select(Csv)));
                StreamWriter alpha = Open("ALP", data.ALP, "Draw,Covariate," + string.Join(",", labels.Select(Csv)));
                StreamWriter cov = Open("COV", data.COV, "Draw," + covHeader);
                StreamWriter log = Open("LOG", data.LOG, null);
                log?.WriteLine("HB regression started {0}: {1} respondents, {2} tasks, {3} parameters, {4} iterations ({5} burn-in).", started, n, tasks, k, total, burnIn);
                log?.WriteLine("{0,10} {1,12} {2,12} {3,14} {4,14}", "Iteration", "R-Squared", "Root MSE", "Avg Variance", "Parameter RMS");

                progress.Start();
                progress.SetVariableLabels(labels);
                progress.SetGraphLegendText("Average betas", "Iterations", "Beta");
                progress.SetGraphXScale(burnIn, total);
                progress.SetGraphingSkipFactor(data.SkipGraph);

                for (int iter = 1; iter <= total; iter++)
                {
                    // On cancel the method returns before any summary; the finally block still
                    // closes the writers, and the temporary files opened so far stay listed in
                    // files.
                    if (progress.CheckForCancel())
                    {
                        progress.Finished(OperationResultStatus.Canceled);
                        return new OperationResult(OperationResultStatus.Canceled, "The estimation was canceled.");
                    }

                    // Betas of each respondent given the upper level and the error variance.
                    double sse = 0;
                    for (int i = 0; i < n; i++)
                    {
                        // The conditional of beta_i has precision X'X/s2 + D^-1 and linear term
                        // X'y/s2 + D^-1 Theta'z_i.
                        double[] upper = Upper(theta, z[i]);
                        double[] dm = HBMatrix.Multiply(dInverse, upper);
                        var precision = new double[k, k];
                        var linear = new double[k];
                        for (int a = 0; a < k; a++)
                        {
                            linear[a] = xty[i][a] / s2 + dm[a];
                            for (int b = 0; b < k; b++)
                                precision[a, b] = xtx[i][a, b] / s2 + dInverse[a, b];
                        }
                        // Unconstrained betas are replaced by a fresh joint draw; constrained ones
                        // are updated in place from the previous sweep's values, which are all
                        // zero at the start.
                        if (constraints.Length == 0)
                            betas[i] = DrawNormal(precision, linear, rnd);
                        else
                            DrawConstrained(precision, linear, constraints, betas[i], rnd);
                        // The residual sum of squares comes from the kept sums, (y - Xb)'(y - Xb)
                        // = y'y - 2b'X'y + b'X'Xb, so the raw data is never revisited.
                        sse += yty[i] - 2 * Dot(betas[i], xty[i]) + Dot(betas[i], HBMatrix.Multiply(xtx[i], betas[i]));
                    }

                    // Error variance: inverse gamma.
                    s2 = (ErrorPriorDf * ErrorPriorScale + sse) / 2.0 / rnd.Gamma((ErrorPriorDf + tasks) / 2.0);

                    // Theta: normal around the least squares fit of the betas on the covariates.
                    var zb = new double[q, k];
                    for (int i = 0; i < n; i++)
                        for (int a = 0; a < q; a++)
                            for (int b = 0; b < k; b++)
                                zb[a, b] += z[i][a] * betas[i][b];
                    var e = new double[q, k];
                    for (int a = 0; a < q; a++)
                        for (int b = 0; b < k; b++)
                            e[a, b] = rnd.Normal();
                    // thetaHat = (Z'Z)^-1 Z'B; the noise uses the factors of (Z'Z)^-1 and of D, so
                    // Theta's rows are correlated through Z'Z and its columns through D.
                    double[,] thetaHat = HBMatrix.Multiply(ztzInverse, zb);
                    double[,] noise = HBMatrix.Multiply(HBMatrix.Multiply(ztzFactor, e), HBMatrix.Transpose(HBMatrix.Cholesky(d)));
                    for (int a = 0; a < q; a++)
                        for (int b = 0; b < k; b++)
                            theta[a, b] = thetaHat[a, b] + noise[a, b];

                    // D: inverse Wishart around the betas' spread about the upper level.
                    var scale = (double[,])priorScale.Clone();
                    // The scale is the prior scale plus the sum over respondents of the outer
                    // products of beta_i - Theta'z_i, using the Theta just drawn.
                    for (int i = 0; i < n; i++)
                    {
                        double[] upper = Upper(theta, z[i]);
                        for (int a = 0; a < k; a++)
                            for (int b = 0; b < k; b++)
                                scale[a, b] += (betas[i][a] - upper[a]) * (betas[i][b] - upper[b]);
                    }
                    // The Wishart draw gives D's inverse with df + n degrees of freedom; inverting
                    // it yields D, and the next sweep uses both.
                    dInverse = rnd.Wishart(df + n, scale);
                    d = HBMatrix.Inverse(dInverse);

                    // These statistics describe the current draw, not the saved averages.
                    rsq = sst > 0 ? 1.0 - sse / sst : 0.0;
                    rms = Math.Sqrt(betas.Sum(b => Dot(b, b)) / (n * k));
                    double avgVariance = Enumerable.Range(0, k).Average(a => d[a, a]);
                    average = Enumerable.Range(0, k).Select(a => betas.Average(b => b[a])).ToArray();
                    // ema moves 10% of the way toward the current average: ema 1.0 and average 2.0
                    // give 1.1. On the first iteration ema starts at the average.
                    ema = ema == null ? average : ema.Select((v, a) => v + 0.1 * (average[a] - v)).ToArray();

                    // With 1000 burn-in iterations and SkipDraws 10, draws are saved at iterations
                    // 1010, 1020 and so on up to total, so the last iteration is saved whenever
                    // any draws are requested.
                    if (iter > burnIn && (iter - burnIn) % data.SkipDraws == 0)
                    {
                        saved++;
                        for (int i = 0; i < n; i++)
                        {
                            for (int a = 0; a < k; a++)
                            {
                                sum[i][a] += betas[i][a];
                                sumSq[i][a] += betas[i][a] * betas[i][a];
                            }
                            // saved counts from 1, so the draw number here matches the draw
                            // numbers in the ALP and COV rows.
                            draws?.WriteLine(Csv(ids[i]) + "," + saved + "," + Numbers(betas[i]));
                        }
                        for (int a = 0; a < q; a++)
                            alpha?.WriteLine(saved + "," + Csv(covariateLabels[a]) + "," + Numbers(Enumerable.Range(0, k).Select(b => theta[a, b])));
                        // D's lower triangle, in the same order as covHeader.
                        cov?.WriteLine(saved + "," + Numbers(Enumerable.Range(0, k).SelectMany(a => Enumerable.Range(0, a + 1).Select(b => d[a, b]))));
                    }

                    // Written every SkipPrinting iterations and always at the last one.
                    if (iter % data.SkipPrinting == 0 || iter == total)
                        log?.WriteLine("{0,10} {1,12:F5} {2,12:F5} {3,14:F5} {4,14:F5}", iter, rsq, Math.Sqrt(s2), avgVariance, rms);

                    if (iter % data.SkipGraph == 0 || iter == total)
                    {
                        // The graphed line is the smoothed or the raw average, as GraphData
                        // selects; the raw average is always passed for display.
                        progress.SetGraphUtilities(iter, data.GraphData == GraphData.ExpAverages ? ema : average, average);
                        progress.SetGraphStatistics(string.Format("Iteration: {0} of {1}\r\nR-Squared: {2:F4}\r\nRoot MSE: {3:F4}\r\nAvg Variance: {4:F4}\r\nParameter RMS: {5:F4}",
                            iter, total, rsq, Math.Sqrt(s2), avgVariance, rms));
                        progress.SetStatusMessage(string.Format("Iteration {0} of {1}{2}", iter, total, iter <= burnIn ? " (burn-in)" : " (saving draws)"), (double)iter / total);
                    }
                }

                // The posterior mean of each beta over the saved draws.
                var means = sum.Select(s => s.Select(v => v / saved).ToArray()).ToArray();
                StreamWriter pointEstimates = Open("CSV", data.CSV, "Respondent," + string.Join(",", labels.Select(Csv)));
                StreamWriter deviations = Open("STD", data.STD, "Respondent," + string.Join(",", labels.Select(Csv)));
                for (int i = 0; i < n; i++)
                {
                    pointEstimates?.WriteLine(Csv(ids[i]) + "," + Numbers(means[i]));
                    // The standard deviation is the root of E[b^2] - E[b]^2, clamped at zero
                    // because rounding can leave a tiny negative; draws 1 and 3 give 5 - 4 = 1, so
                    // 1.
                    deviations?.WriteLine(Csv(ids[i]) + "," + Numbers(Enumerable.Range(0, k).Select(a => Math.Sqrt(Math.Max(0.0, sumSq[i][a] / saved - means[i][a] * means[i][a])))));
                }
                // The prior covariance as a labelled k by k table; the header starts with an empty
                // cell above the row labels.
                StreamWriter priorFile = Open("PRC", data.PRC, "," + string.Join(",", labels.Select(Csv)));
                for (int a = 0; a < k && priorFile != null; a++)
                    priorFile.WriteLine(Csv(labels[a]) + "," + Numbers(Enumerable.Range(0, k).Select(b => prior[a, b])));
                log?.WriteLine("HB regression finished {0}.", DateTime.Now);

                var text = new StringBuilder();
                text.AppendLine("HB Regression");
                text.AppendFormat("Started {0}, finished {1}\r\n", started, DateTime.Now);
                text.AppendFormat("Respondents: {0}, tasks: {1}, parameters: {2}\r\n", n, tasks, k);
                text.AppendFormat("Iterations before using results: {0}; draws saved: {1}, every {2} iterations\r\n", burnIn, saved, data.SkipDraws);
                text.AppendLine(data.CustomPriorCovarianceMatrix ? "Prior covariance: custom matrix" : string.Format("Prior variance: {0}", data.PriorVariance));
                text.AppendFormat("Prior degrees of freedom: {0}\r\n", data.PriorDegreesOfFreedom);
                text.AppendFormat("Covariates: {0}\r\n", string.Join(", ", covariateLabels));
                text.AppendFormat("Constraints: {0}\r\n", constraints.Length);
                text.AppendFormat("Last iteration: R-Squared {0:F4}, Root MSE {1:F4}, Parameter RMS {2:F4}\r\n\r\n", rsq, Math.Sqrt(s2), rms);
                text.AppendLine("Average point estimates (standard deviation across respondents):");
                for (int a = 0; a < k; a++)
                {
                    double mean = means.Average(m => m[a]);
                    // The standard deviation across respondents of the point estimates, dividing
                    // by n.
                    text.AppendFormat("{0,-30} {1,12:F5} {2,12:F5}\r\n", labels[a], mean, Math.Sqrt(means.Average(m => (m[a] - mean) * (m[a] - mean))));
                }
                report = text.ToString();
                return new OperationResult(OperationResultStatus.Success);
            }
            finally
            {
                // Runs on success, on cancel and on an exception, closing every file opened
                // through Open, including the CSV, STD and PRC ones.
                foreach (var writer in writers.Values)
                    writer.Dispose();
            }
        }

        /// <summary>Theta'z: the upper-level mean of a respondent's betas.</summary>
        private static double[] Upper(double[,] theta, double[] z)
        {
            // Sums over the q rows of Theta, weighting row a by z[a]; the result has one entry per
            // beta.
            var mean = new double[theta.GetLength(1)];
            for (int a = 0; a < z.Length; a++)
                for (int b = 0; b < mean.Length; b++)
                    mean[b] += theta[a, b] * z[a];
            return mean;
        }

        /// <summary>A draw of N(P^-1 l, P^-1) through the Cholesky factor of the precision P.</summary>
        private static double[] DrawNormal(double[,] precision, double[] linear, HBRandom rnd)
        {
            // With P = LL', solving with L and then with its transpose gives the mean P^-1 l;
            // solving with the transpose alone against standard normals gives noise with
            // covariance P^-1.
            double[,] l = HBMatrix.Cholesky(precision);
            double[] mean = HBMatrix.SolveUpper(l, HBMatrix.SolveLower(l, linear));
            double[] noise = HBMatrix.SolveUpper(l, linear.Select(v => rnd.Normal()).ToArray());
            return mean.Select((m, a) => m + noise[a]).ToArray();
        }

        /// <summary>One Gibbs sweep over the coordinates, each drawn from its conditional normal cut to the constraints' bounds.</summary>
        private static void DrawConstrained(double[,] precision, double[] linear, int[][] constraints, double[] beta, HBRandom rnd)
        {
            for (int a = 0; a < beta.Length; a++)
            {
                // The conditional mean of coordinate a given the others is (l_a - sum of P_ab
                // beta_b over b != a) / P_aa, and its standard deviation is 1/sqrt(P_aa).
                double mean = linear[a];
                for (int b = 0; b < beta.Length; b++)
                    if (b != a)
                        mean -= precision[a, b] * beta[b];
                mean /= precision[a, a];
                double lo = double.NegativeInfinity, hi = double.PositiveInfinity;
                // Each constraint c·beta >= 0 bounds beta[a] by -rest/c[a], from below when c[a]
                // is positive and from above when it is negative; a constraint with c[a] = 0
                // leaves it unbounded.
                foreach (int[] c in constraints)
                {
                    if (c[a] == 0)
                        continue;
                    double rest = 0;
                    for (int b = 0; b < beta.Length; b++)
                        if (b != a)
                            rest += c[b] * beta[b];
                    // Example: c = (1, -1) on two betas means beta[0] >= beta[1]; for a = 0, rest
                    // is -beta[1], so lo becomes beta[1].
                    if (c[a] > 0)
                        lo = Math.Max(lo, -rest / c[a]);
                    else
                        hi = Math.Min(hi, -rest / c[a]);
                }
                // Later coordinates in this sweep see the new value, as Gibbs sampling requires.
                beta[a] = rnd.TruncatedNormal(mean, 1.0 / Math.Sqrt(precision[a, a]), lo, hi);
            }
        }

        /// <summary>
        /// Reads y at x's indices, so y must be at least as long as x.
        /// </summary>
        private static double Dot(double[] x, double[] y) => x.Select((v, a) => v * y[a]).Sum();

        /// <summary>
        /// G8 keeps eight significant digits.
        /// </summary>
        private static string Numbers(IEnumerable<double> values) => string.Join(",", values.Select(v => v.ToString("G8", Invariant)));

        /// <summary>
        /// Quotes a field that holds a comma or a quote and doubles its quotes: a"b becomes "a""b".
        /// </summary>
        private static string Csv(string field) => field.IndexOfAny(new[] { ',', '"' }) < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"";
    }
}
