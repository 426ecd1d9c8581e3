// Stands in for the native cluster engine COM server (CoClusterEngine): the part the three engines share.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Interop.Legacy.BRASATECUnlockModule;

namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
    /// <summary>
    /// Cases, unlocking, solutions and the log; an engine adds its parameters and Compute.
    /// </summary>
    public abstract class ClusterEngineBase : IClusterEngine, IClusterResults, IUnlockModule
    {
        readonly UnlockModuleServer _unlock = new UnlockModuleServer(ModulePrimes.ClusterEngine_v3);
        readonly List<double[]> _cases = new List<double[]>();
        readonly List<int> _caseNums = new List<int>();
        readonly List<(int Groups, int[] Membership, double[][] Means)> _solutions = new List<(int, int[], double[][])>();
        string[] _labels = new string[0];
        IClusterStatus _status;

        protected int MinGroups, MaxGroups;
        protected bool ShowSortedDeviations, TabulateAllSolutions;
        protected double[][] Data;

        public bool UnlockA(ref int[] info) { return _unlock.UnlockA(ref info); }

        public bool UnlockB(ref int[] info) { return _unlock.UnlockB(ref info); }

        public void SetVariableLabels(ref string[] labels) { _labels = labels ?? new string[0]; }

        public bool AddCase(int caseNum, ref double[] values, ref string fail)
        {
            if (values == null || values.Length != _labels.Length || values.Any(v => double.IsNaN(v) || double.IsInfinity(v)))
            {
                fail = string.Format("\nCase {0} was rejected: it needs {1} valid values.", caseNum + 1, _labels.Length);
                return false;
            }
            _cases.Add((double[])values.Clone());
            _caseNums.Add(caseNum);
            return true;
        }

        public bool Estimate(IClusterStatus status)
        {
            _status = status;
            if (!_unlock.IsUnlocked)
            {
                Log("The cluster engine is locked and cannot compute.\n", 0);
                return false;
            }
            Data = _cases.ToArray();
            _solutions.Clear();
            try
            {
                if (Data.Length < 2) throw new InvalidOperationException("At least two cases are needed.");
                Compute();
                if (_solutions.Count == 0) throw new InvalidOperationException("No solution could be computed: there are too few cases for the group counts requested.");
                for (int a = 0; a < _solutions.Count; a++)
                    for (int b = a + 1; b < _solutions.Count; b++)
                        if (b == a + 1 || TabulateAllSolutions) Log(CrossTabulation(_solutions[a], _solutions[b]), 1);
                Log("\nEstimation completed.\n", 1);
                return true;
            }
            catch (Exception ex)
            {
                Log("\nThe estimation failed: " + ex.Message + "\n", 1);
                return false;
            }
        }

        /// <summary>Computes the solutions and adds each through AddSolution.</summary>
        protected abstract void Compute();

        protected void Log(string text, double progress) { if (_status != null) _status.AddMessage(text, progress); }

        /// <summary>Memberships of solution j of user groups given per case number (1-based, or 0-based where a 0 occurs).</summary>
        protected int[] GivenMembership(Dictionary<int, int[]> given, int j, int g)
        {
            var m = new int[Data.Length];
            for (int i = 0; i < m.Length; i++)
            {
                if (!given.TryGetValue(_caseNums[i], out var groups) || groups.Length <= j)
                    throw new InvalidOperationException(string.Format("No group of solution {0} was given for case {1}.", j + 1, _caseNums[i] + 1));
                m[i] = groups[j];
            }
            int shift = m.Contains(0) ? 0 : 1;
            for (int i = 0; i < m.Length; i++)
            {
                m[i] -= shift;
                if (m[i] < 0 || m[i] >= g) throw new InvalidOperationException(string.Format("Case {0} has group {1}, outside the {2} groups.", _caseNums[i] + 1, m[i] + shift, g));
            }
            return m;
        }

        /// <summary>Keeps a solution and logs its group sizes (and sorted deviations when asked).</summary>
        protected void AddSolution(int g, int[] m, string title, double outlierSd, double progress)
        {
            m = ClusterAlgorithms.Relabel(m);
            var means = ClusterAlgorithms.Centres(Data, m, g, outlierSd, out int outliers);
            _solutions.Add((g, m, means));
            var sb = new StringBuilder("\n" + title + "\n");
            var sizes = new int[g];
            foreach (int k in m) sizes[k]++;
            sb.Append("  Group     ").Append(string.Concat(sizes.Select((s, k) => string.Format("{0,9}", k + 1)))).Append('\n');
            sb.Append("  Size      ").Append(string.Concat(sizes.Select(s => string.Format("{0,9}", s)))).Append('\n');
            sb.Append("  Percent   ").Append(string.Concat(sizes.Select(s => string.Format("{0,9:F1}", 100.0 * s / m.Length)))).Append('\n');
            if (outliers > 0) sb.AppendFormat("  {0} outlying cases were set aside when computing the group centres.\n", outliers);
            if (ShowSortedDeviations)
            {
                var grand = ClusterAlgorithms.Means(Data, new int[m.Length], 1, null)[0];
                sb.Append("  Deviations of group means from grand means, variables sorted by their largest deviation:\n");
                foreach (int v in Enumerable.Range(0, grand.Length).OrderByDescending(v => means.Max(c => Math.Abs(c[v] - grand[v]))))
                    sb.AppendFormat("  {0,-10}", _labels[v].Length > 10 ? _labels[v].Substring(0, 10) : _labels[v])
                      .Append(string.Concat(means.Select(c => string.Format("{0,9:+0.000;-0.000}", c[v] - grand[v])))).Append('\n');
            }
            Log(sb.ToString(), progress);
        }

        string CrossTabulation((int Groups, int[] Membership, double[][] Means) a, (int Groups, int[] Membership, double[][] Means) b)
        {
            var t = ClusterAlgorithms.CrossTable(a.Membership, a.Groups, b.Membership, b.Groups);
            var sb = new StringBuilder(string.Format("\nCross-tabulation of the {0}-group solution (rows) with the {1}-group solution (columns):\n      ", a.Groups, b.Groups));
            for (int j = 0; j < b.Groups; j++) sb.AppendFormat("{0,7}", j + 1);
            for (int i = 0; i < a.Groups; i++)
            {
                sb.AppendFormat("\n  {0,4}", i + 1);
                for (int j = 0; j < b.Groups; j++) sb.AppendFormat("{0,7}", t[i, j]);
            }
            return sb.Append('\n').ToString();
        }

        /// <summary>A generator from the seed, or from the clock for seed 0.</summary>
        protected Random NewRandom(int seed)
        {
            if (seed == 0) seed = Environment.TickCount & 0x7fff;
            Log(string.Format("Random seed: {0}\n", seed), 0);
            return new Random(seed);
        }

        public int GetNumSolutions() { return _solutions.Count; }

        public int GetNumGroups(int solution) { return _solutions[solution].Groups; }

        public double[,] GetGroupMeans(int solution)
        {
            var means = _solutions[solution].Means;
            var r = new double[means.Length, _labels.Length];
            for (int k = 0; k < means.Length; k++)
                for (int v = 0; v < _labels.Length; v++) r[k, v] = means[k][v];
            return r;
        }

        public int[] GetMembership(int solution) { return _solutions[solution].Membership.Select(k => k + 1).ToArray(); }
    }
}
