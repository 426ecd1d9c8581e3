// Stands in for the native cluster engine COM server (CoClusterEngine): the ensemble engine coclass.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
    /// <summary>
    /// Runs (or takes) an ensemble of solutions and builds a consensus solution for each group count
    /// from how often the runs put two cases together.
    /// </summary>
    [Guid("CBC01808-5205-11D1-A694-444553540000")]
    public class EnsembleEngine : ClusterEngineBase, IEnsembleEngine, IEnsembleResults
    {
        bool _custom;
        int _seed;
        int[] _customGroups = new int[0];
        readonly Dictionary<int, int[]> _customCases = new Dictionary<int, int[]>();
        readonly List<(bool KMeans, int Groups, int Method)> _specs = new List<(bool, int, int)>();
        readonly List<(string Label, int[] Membership)> _runs = new List<(string, int[])>();

        static readonly string[] StartNames = { "distance", "hierarchical", "density", "mixed", "random" };
        static readonly string[] LinkageNames = { "single", "average", "complete" };

        public void SetParameters(int minGroups, int maxGroups, bool customEnsemble, int seed, bool showSortedDeviations, bool tabulateAllSolutions)
        {
            MinGroups = minGroups; MaxGroups = maxGroups; _custom = customEnsemble; _seed = seed;
            ShowSortedDeviations = showSortedDeviations; TabulateAllSolutions = tabulateAllSolutions;
        }

        public void AddKMeansRun(int numGroups, ENUM_START_STRATEGY start) { _specs.Add((true, numGroups, (int)start)); }

        public void AddHierarchicalRun(int numGroups, ENUM_LINKAGE_METHOD linkage) { _specs.Add((false, numGroups, (int)linkage)); }

        public void SetCustomEnsembleInfo(ref int[] groupSolutions) { _customGroups = (int[])groupSolutions.Clone(); }

        public void AddCustomEnsembleCase(int caseNum, ref int[] membership) { _customCases[caseNum] = (int[])membership.Clone(); }

        protected override void Compute()
        {
            int n = Data.Length;
            _runs.Clear();
            if (_custom)
                for (int j = 0; j < _customGroups.Length; j++)
                    _runs.Add(("Custom " + _customGroups[j], GivenMembership(_customCases, j, _customGroups[j])));
            else
            {
                var rng = NewRandom(_seed);
                var distances = ClusterAlgorithms.DistanceMatrix(Data);
                var hierarchical = _specs.Where(s => !s.KMeans && s.Groups < n).ToList();
                var cuts = hierarchical.Select(s => s.Method).Distinct().ToDictionary(l => l,
                    l => ClusterAlgorithms.Hierarchical(distances, (ENUM_LINKAGE_METHOD)l, hierarchical.Min(s => s.Groups), hierarchical.Max(s => s.Groups)));
                foreach (var spec in _specs.Where(s => s.Groups < n))
                {
                    int repeat = _runs.Count(r => r.Label.StartsWith(Label(spec) + " "));
                    var m = spec.KMeans
                        ? ClusterAlgorithms.KMeans(Data, ClusterAlgorithms.Start(Data, spec.Groups, (ENUM_START_STRATEGY)spec.Method, rng, repeat), 100, 1, 0)
                        : cuts[spec.Method][spec.Groups - hierarchical.Min(s => s.Groups)];
                    _runs.Add((Label(spec) + " " + (repeat + 1), m));
                }
            }
            if (_runs.Count == 0) throw new InvalidOperationException("The ensemble has no runs.");
            Log(string.Format("\nEnsemble of {0} runs: {1}\n", _runs.Count, string.Join(", ", _runs.Select(r => r.Label))), 0.5);

            // co-association: the share of runs that put cases i and j in one group
            var together = new double[n, n];
            foreach (var run in _runs)
                for (int i = 0; i < n; i++)
                    for (int j = 0; j < n; j++)
                        if (run.Membership[i] == run.Membership[j]) together[i, j] += 1.0 / _runs.Count;
            var apart = new double[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++) apart[i, j] = 1 - together[i, j];

            int max = Math.Min(MaxGroups, n - 1);
            for (int g = MinGroups; g <= max; g++)
            {
                var m = Refine(ClusterAlgorithms.Hierarchical(apart, ENUM_LINKAGE_METHOD.LM_AVERAGE, g, g)[0], g, together);
                double agreement = _runs.Average(r => ClusterAlgorithms.AdjustedAgreement(m, r.Membership));
                AddSolution(g, m, string.Format("Consensus solution with {0} groups (mean adjusted agreement with the ensemble {1:F3})", g, agreement),
                    0, 0.5 + 0.5 * (g - MinGroups + 1) / (max - MinGroups + 1));
            }
        }

        static string Label((bool KMeans, int Groups, int Method) s)
        {
            return s.KMeans ? string.Format("KMeans {0} {1}", s.Groups, StartNames[s.Method]) : string.Format("Hierarchical {0} {1}", s.Groups, LinkageNames[s.Method]);
        }

        /// <summary>Moves each case to the group whose members it shares most runs with, until no case moves.</summary>
        static int[] Refine(int[] m, int g, double[,] together)
        {
            int n = m.Length;
            var size = new int[g];
            foreach (int k in m) size[k]++;
            for (int it = 0; it < 100; it++)
            {
                bool moved = false;
                for (int i = 0; i < n; i++)
                {
                    if (size[m[i]] == 1) continue;
                    var share = new double[g];
                    for (int j = 0; j < n; j++) if (j != i) share[m[j]] += together[i, j];
                    int best = m[i];
                    for (int k = 0; k < g; k++)
                        if (share[k] / (size[k] - (k == m[i] ? 1 : 0)) > share[best] / (size[best] - (best == m[i] ? 1 : 0)) + 1e-12) best = k;
                    if (best != m[i]) { size[m[i]]--; size[best]++; m[i] = best; moved = true; }
                }
                if (!moved) break;
            }
            return m;
        }

        public int GetNumRuns() { return _runs.Count; }

        public string GetRunLabel(int run) { return _runs[run].Label; }

        public int[] GetRunMembership(int run) { return _runs[run].Membership.Select(k => k + 1).ToArray(); }
    }
}
