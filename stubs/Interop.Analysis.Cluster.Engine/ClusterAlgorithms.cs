// Stands in for the native cluster engine COM server (CoClusterEngine): the shared clustering arithmetic.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
    /// <summary>
    /// K-means, start points, agglomerative clustering and agreement measures. Memberships are 0-based.
    /// </summary>
    internal static class ClusterAlgorithms
    {
        internal static double Dist2(double[] a, double[] b)
        {
            double s = 0;
            for (int v = 0; v < a.Length; v++) s += (a[v] - b[v]) * (a[v] - b[v]);
            return s;
        }

        static int Nearest(double[] x, double[][] c)
        {
            int best = 0;
            for (int k = 1; k < c.Length; k++) if (Dist2(x, c[k]) < Dist2(x, c[best])) best = k;
            return best;
        }

        /// <summary>Group means over the cases with keep[i] (all when null); a group with none kept uses all its cases.</summary>
        internal static double[][] Means(double[][] x, int[] m, int g, bool[] keep)
        {
            int p = x.Length == 0 ? 0 : x[0].Length;
            var sum = new double[g][]; var cnt = new int[g]; var all = new double[g][]; var cntAll = new int[g];
            for (int k = 0; k < g; k++) { sum[k] = new double[p]; all[k] = new double[p]; }
            for (int i = 0; i < x.Length; i++)
            {
                bool kept = keep == null || keep[i];
                for (int v = 0; v < p; v++) { all[m[i]][v] += x[i][v]; if (kept) sum[m[i]][v] += x[i][v]; }
                cntAll[m[i]]++; if (kept) cnt[m[i]]++;
            }
            for (int k = 0; k < g; k++)
                for (int v = 0; v < p; v++)
                    sum[k][v] = cnt[k] > 0 ? sum[k][v] / cnt[k] : cntAll[k] > 0 ? all[k][v] / cntAll[k] : 0;
            return sum;
        }

        /// <summary>Centres, setting aside cases farther from theirs than outlierSd times the group's root mean square distance.</summary>
        internal static double[][] Centres(double[][] x, int[] m, int g, double outlierSd, out int outliers)
        {
            var c = Means(x, m, g, null);
            outliers = 0;
            if (outlierSd <= 0) return c;
            var ss = new double[g]; var cnt = new int[g];
            for (int i = 0; i < x.Length; i++) { ss[m[i]] += Dist2(x[i], c[m[i]]); cnt[m[i]]++; }
            var keep = new bool[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                keep[i] = Dist2(x[i], c[m[i]]) <= outlierSd * outlierSd * ss[m[i]] / cnt[m[i]];
                if (!keep[i]) outliers++;
            }
            return Means(x, m, g, keep);
        }

        /// <summary>Lloyd iterations from the given centres; a group under minSize takes the cases farthest from their centres.</summary>
        internal static int[] KMeans(double[][] x, double[][] centres, int maxIter, int minSize, double outlierSd)
        {
            int n = x.Length, g = centres.Length, least = Math.Max(1, minSize);
            var m = new int[n];
            for (int it = 0; it < Math.Max(1, maxIter); it++)
            {
                bool changed = it == 0;
                for (int i = 0; i < n; i++)
                {
                    int k = Nearest(x[i], centres);
                    if (k != m[i]) { m[i] = k; changed = true; }
                }
                var size = new int[g];
                foreach (int k in m) size[k]++;
                for (int k = 0; k < g; k++)
                    while (size[k] < least)
                    {
                        int far = -1; double fd = -1;
                        for (int i = 0; i < n; i++)
                        {
                            if (size[m[i]] <= least) continue;
                            double d = Dist2(x[i], centres[m[i]]);
                            if (d > fd) { fd = d; far = i; }
                        }
                        if (far < 0) break;
                        size[m[far]]--; m[far] = k; size[k]++; changed = true;
                    }
                if (!changed) break;
                centres = Centres(x, m, g, outlierSd, out _);
            }
            return m;
        }

        /// <summary>Starting centres for g groups; rep varies the start between replicates.</summary>
        internal static double[][] Start(double[][] x, int g, ENUM_START_STRATEGY s, Random rng, int rep)
        {
            int n = x.Length;
            if (s == ENUM_START_STRATEGY.SS_MIXED)
                s = new[] { ENUM_START_STRATEGY.SS_DISTANCE, ENUM_START_STRATEGY.SS_DENSITY, ENUM_START_STRATEGY.SS_HIERARCHICAL, ENUM_START_STRATEGY.SS_RANDOM }[rep % 4];
            var chosen = new List<int>();
            if (s == ENUM_START_STRATEGY.SS_HIERARCHICAL)
            {
                // average linkage on all cases (on a random subsample for later replicates or over 300 cases)
                var idx = Enumerable.Range(0, n).OrderBy(i => rep == 0 && n <= 300 ? i : rng.Next()).Take(rep == 0 ? Math.Min(n, 300) : Math.Max(g, Math.Min(300, n * 3 / 4))).ToArray();
                var sub = idx.Select(i => x[i]).ToArray();
                var cut = Hierarchical(DistanceMatrix(sub), ENUM_LINKAGE_METHOD.LM_AVERAGE, g, g)[0];
                return Means(sub, cut, g, null);
            }
            if (s == ENUM_START_STRATEGY.SS_DISTANCE)
            {
                // first the case farthest from the grand mean (a random case in later replicates), then each case farthest from those chosen
                var mean = Means(x, new int[n], 1, null)[0];
                chosen.Add(rep == 0 ? Enumerable.Range(0, n).OrderByDescending(i => Dist2(x[i], mean)).First() : rng.Next(n));
                while (chosen.Count < g)
                    chosen.Add(Enumerable.Range(0, n).OrderByDescending(i => chosen.Min(c => Dist2(x[i], x[c]))).First());
            }
            else if (s == ENUM_START_STRATEGY.SS_DENSITY)
            {
                // dense cases (small mean distance to their nearest neighbours) far from the centres already chosen
                int nn = Math.Max(1, n / (2 * g));
                var spread = Enumerable.Range(0, n).Select(i => Enumerable.Range(0, n).Where(j => j != i)
                    .Select(j => Math.Sqrt(Dist2(x[i], x[j]))).OrderBy(d => d).Take(nn).DefaultIfEmpty(0).Average() + 1e-12).ToArray();
                var jitter = Enumerable.Range(0, n).Select(i => rep == 0 ? 1.0 : 0.5 + rng.NextDouble()).ToArray();
                chosen.Add(Enumerable.Range(0, n).OrderByDescending(i => jitter[i] / spread[i]).First());
                while (chosen.Count < g)
                    chosen.Add(Enumerable.Range(0, n).OrderByDescending(i => jitter[i] * chosen.Min(c => Math.Sqrt(Dist2(x[i], x[c]))) / spread[i]).First());
            }
            else
            {
                chosen.AddRange(Enumerable.Range(0, n).OrderBy(i => rng.Next()).Take(g));
            }
            return chosen.Select(i => (double[])x[i].Clone()).ToArray();
        }

        internal static double[,] DistanceMatrix(double[][] x)
        {
            var d = new double[x.Length, x.Length];
            for (int i = 0; i < x.Length; i++)
                for (int j = 0; j < i; j++) d[i, j] = d[j, i] = Math.Sqrt(Dist2(x[i], x[j]));
            return d;
        }

        /// <summary>Agglomerative clustering of the distance matrix; the memberships at minG..maxG clusters.</summary>
        internal static int[][] Hierarchical(double[,] dist, ENUM_LINKAGE_METHOD link, int minG, int maxG)
        {
            int n = dist.GetLength(0);
            var d = (double[,])dist.Clone();
            var size = Enumerable.Repeat(1, n).ToArray();
            var cluster = Enumerable.Range(0, n).ToArray();
            var active = Enumerable.Range(0, n).ToList();
            var cuts = new int[Math.Max(0, maxG - minG + 1)][];
            for (int k = n; k >= minG && k >= 1; k--)
            {
                if (k <= maxG) cuts[k - minG] = Relabel(cluster);
                if (k == minG || k == 1) break;
                int a = -1, b = -1; double best = double.MaxValue;
                for (int i = 0; i < active.Count; i++)
                    for (int j = i + 1; j < active.Count; j++)
                        if (d[active[i], active[j]] < best) { best = d[active[i], active[j]]; a = active[i]; b = active[j]; }
                foreach (int l in active)
                {
                    if (l == a || l == b) continue;
                    double v = link == ENUM_LINKAGE_METHOD.LM_SINGLE ? Math.Min(d[a, l], d[b, l])
                        : link == ENUM_LINKAGE_METHOD.LM_COMPLETE ? Math.Max(d[a, l], d[b, l])
                        : (size[a] * d[a, l] + size[b] * d[b, l]) / (size[a] + size[b]);
                    d[a, l] = d[l, a] = v;
                }
                size[a] += size[b];
                active.Remove(b);
                for (int i = 0; i < n; i++) if (cluster[i] == b) cluster[i] = a;
            }
            return cuts;
        }

        /// <summary>Renumbers groups 0.. in the order of their first case.</summary>
        internal static int[] Relabel(int[] m)
        {
            var map = new Dictionary<int, int>();
            return m.Select(k => map.TryGetValue(k, out int v) ? v : map[k] = map.Count).ToArray();
        }

        internal static int[,] CrossTable(int[] a, int ga, int[] b, int gb)
        {
            var t = new int[ga, gb];
            for (int i = 0; i < a.Length; i++) t[a[i], b[i]]++;
            return t;
        }

        /// <summary>Adjusted Rand index of two memberships (1 = identical partitions, about 0 = chance).</summary>
        internal static double AdjustedAgreement(int[] a, int[] b)
        {
            Func<double, double> pairs = v => v * (v - 1) / 2;
            var t = CrossTable(a, a.Max() + 1, b, b.Max() + 1);
            double sij = 0, sa = 0, sb = 0;
            for (int i = 0; i < t.GetLength(0); i++)
            {
                double row = 0;
                for (int j = 0; j < t.GetLength(1); j++) { sij += pairs(t[i, j]); row += t[i, j]; }
                sa += pairs(row);
            }
            for (int j = 0; j < t.GetLength(1); j++)
            {
                double col = 0;
                for (int i = 0; i < t.GetLength(0); i++) col += t[i, j];
                sb += pairs(col);
            }
            double expected = sa * sb / pairs(a.Length), max = (sa + sb) / 2;
            return max == expected ? 1 : (sij - expected) / (max - expected);
        }
    }
}
