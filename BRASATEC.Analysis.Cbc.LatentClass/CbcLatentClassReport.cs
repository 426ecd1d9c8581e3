/*
 * Builds the plain-text report of a latent class estimation. It writes a header, then a fit table
 * with one row per solution, then group sizes and expanded utilities for each solution. If the
 * settings ask for them, it adds rescaled utilities and importances, and cross-tabulations of
 * most-likely groups for each pair of solutions. Every row goes through Table, which gives the
 * labels and cells fixed widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Cbc.LatentClass
{
    /// <summary>The text report of an estimation.</summary>
    internal static class CbcLatentClassReport
    {
        public static string Create(CbcLatentClassResults results)
        {
            var settings = results.Settings;
            // The parameter count is taken from the first group of the first solution, so at least
            // one solution is required.
            int n = results.RespondentCount, parameters = results.Solutions[0].Coefficients[0].Length;
            var sb = new StringBuilder();
            // DateTime.Now is local time; the report is cached by the results, so the stamp is
            // that of the first request.
            sb.AppendLine($"Latent Class Estimation ({DateTime.Now})").AppendLine();
            sb.AppendLine($"Respondents: {n}");
            sb.AppendLine($"Parameters per group: {parameters}");
            sb.AppendLine($"Replications per solution: {settings.NumReplications}");
            if (results.Constraints > 0)
                sb.AppendLine($"Constraints used: {results.Constraints}");
            if (settings.UseScaleConstraints)
                sb.AppendLine("Groups are constrained to a common scale.");
            sb.AppendLine();
            sb.AppendLine(string.Format("{0,6} {1,11} {2,10} {3,15} {4,9} {5,12} {6,12} {7,12}", "Groups", "Replication", "Iterations", "Log-likelihood", "Pct Cert", "AIC", "CAIC", "BIC"));
            foreach (var s in results.Solutions)
            {
                // Free parameters: utilities per group and the shares; a common scale leaves one length for all groups.
                int q = s.Groups * parameters + s.Groups - 1 - (settings.UseScaleConstraints && s.Groups > 1 ? s.Groups - 1 : 0);
                // Percent improvement over the null log-likelihood, e.g. null −1000 and solution
                // −600 give 100·400/1000 = 40; a null value of zero or more gives 0.
                double certainty = results.NullLogLikelihood < 0 ? 100 * (s.LogLikelihood - results.NullLogLikelihood) / -results.NullLogLikelihood : 0;
                // AIC adds 2q, CAIC adds q·(ln n + 1) and BIC adds q·ln n to −2LL; e.g. 3 groups
                // of 10 parameters on a common scale give q = 30 + 2 − 2 = 30.
                sb.AppendLine(string.Format("{0,6} {1,11} {2,10} {3,15:F4} {4,9:F2} {5,12:F2} {6,12:F2} {7,12:F2}", s.Groups, s.Replication, s.Iterations, s.LogLikelihood, certainty,
                    -2 * s.LogLikelihood + 2 * q, -2 * s.LogLikelihood + q * (Math.Log(n) + 1), -2 * s.LogLikelihood + q * Math.Log(n)));
            }
            foreach (var s in results.Solutions)
            {
                sb.AppendLine().AppendLine($"Solution with {s.Groups} group(s)").AppendLine();
                Table(sb, "Group", Enumerable.Range(1, s.Groups).Select(g => g.ToString()));
                Table(sb, "Size (%)", s.Shares.Select(v => (100 * v).ToString("F2")));
                // Expand turns each group's coded coefficients into one value per label, so the
                // loop below indexes them by label position.
                var utilities = s.Coefficients.Select(results.Expand).ToArray();
                for (int j = 0; j < results.Labels.Length; j++)
                    Table(sb, results.Labels[j], utilities.Select(u => u[j].ToString("F4")));
                if (settings.DisplayRescaledUtils)
                    Rescaled(sb, results, s);
            }
            if (settings.TabulateSolutions)
            {
                // Each pair of solutions is tabulated once, with the earlier solution in the list
                // as rows.
                for (int a = 0; a < results.Solutions.Count; a++)
                    for (int b = a + 1; b < results.Solutions.Count; b++)
                        Tabulate(sb, results, results.Solutions[a], results.Solutions[b]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Labels are cut to 40 characters and padded to 42, and cells are right-aligned in 12;
        /// cells longer than 12 are not cut and push later columns right.
        /// </summary>
        private static void Table(StringBuilder sb, string label, IEnumerable<string> cells)
        {
            label = label.Length > 40 ? label.Substring(0, 40) : label;
            sb.Append(label.PadRight(42));
            foreach (var cell in cells)
                sb.Append(cell.PadLeft(12));
            sb.AppendLine();
        }

        /// <summary>
        /// Zero-centred level utilities scaled so that the attribute ranges average 100, and
        /// importances (each attribute's range as a percentage of all ranges), per group.
        /// </summary>
        private static void Rescaled(StringBuilder sb, CbcLatentClassResults results, CbcLatentClassSolution s)
        {
            var model = results.Settings.Attributes;
            var offsets = EffectsCodingHelpers.GetColumnOffsets(model);
            // Attributes coded as Exclude are left out of the rescaling and the importances.
            var attributes = Enumerable.Range(0, model.Count).Where(a => model.AttributeCodingMethods[a] != AttributeCodingMethod.Exclude).ToArray();
            var columns = attributes.Select(a => EffectsCodingHelpers.GetLevelColumns(model, results.Coding, a)).ToArray();
            // [group][attribute][level], zero-centred
            var levels = s.Coefficients.Select(b => columns.Select((levelColumns, i) =>
            {
                // A level's utility is the dot product of its coding vector with the attribute's
                // slice of the coefficients, starting at the attribute's column offset.
                var u = levelColumns.Select(c => c.Select((v, j) => v * b[offsets[attributes[i]] + j]).Sum()).ToArray();
                double mean = u.Average();
                return u.Select(v => v - mean).ToArray();
            }).ToArray()).ToArray();
            var ranges = levels.Select(g => g.Select(u => u.Max() - u.Min()).ToArray()).ToArray();
            // The factor is 100·count/sum of ranges; ranges 1 and 3 give 50, so the scaled ranges
            // become 50 and 150, averaging 100; a zero sum gives 0.
            var factors = ranges.Select(r => r.Sum() > 0 ? 100.0 * r.Length / r.Sum() : 0).ToArray();
            sb.AppendLine().AppendLine("Rescaled utilities (zero-centred, attribute ranges averaging 100)");
            for (int i = 0; i < attributes.Length; i++)
                for (int l = 0; l < model[attributes[i]].Count; l++)
                    Table(sb, model[attributes[i]].Label + ": " + model[attributes[i]][l].Label, levels.Select((g, k) => (g[i][l] * factors[k]).ToString("F2")));
            // The none is the last coefficient, scaled by the group's factor but not centred.
            if (results.HasNone)
                Table(sb, "NONE", s.Coefficients.Select((b, k) => (b[b.Length - 1] * factors[k]).ToString("F2")));
            sb.AppendLine().AppendLine("Attribute importances (%)");
            for (int i = 0; i < attributes.Length; i++)
                Table(sb, model[attributes[i]].Label, ranges.Select(r => (r.Sum() > 0 ? 100 * r[i] / r.Sum() : 0).ToString("F2")));
        }

        /// <summary>Respondents by most likely group in two solutions.</summary>
        private static void Tabulate(StringBuilder sb, CbcLatentClassResults results, CbcLatentClassSolution rows, CbcLatentClassSolution columns)
        {
            // Groups are 1-based, hence the −1; each call to GetRespondentResults expands all the
            // group utilities again.
            var counts = new int[rows.Groups, columns.Groups];
            for (int i = 0; i < results.RespondentCount; i++)
                counts[results.GetRespondentResults(i, rows.Groups).Group - 1, results.GetRespondentResults(i, columns.Groups).Group - 1]++;
            sb.AppendLine().AppendLine($"Tabulation of the {rows.Groups}-group solution (rows) by the {columns.Groups}-group solution (columns)");
            Table(sb, string.Empty, Enumerable.Range(1, columns.Groups).Select(g => g.ToString()));
            for (int r = 0; r < rows.Groups; r++)
                Table(sb, (r + 1).ToString(), Enumerable.Range(0, columns.Groups).Select(c => counts[r, c].ToString()));
        }
    }
}
