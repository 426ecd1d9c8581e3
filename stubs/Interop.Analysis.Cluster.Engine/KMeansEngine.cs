// Stands in for the native cluster engine COM server (CoClusterEngine): the k-means engine coclass.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Interop.Analysis.Cluster.Engine.CoClusterEngine
{
    /// <summary>
    /// K-means for each group count, keeping the replicate that agrees best with the others.
    /// </summary>
    [Guid("CBC01804-5205-11D1-A694-444553540000")]
    public class KMeansEngine : ClusterEngineBase, IKMeansEngine
    {
        int _replications = 1, _maxIterations = 100, _minGroupSize = 1, _seed;
        double _outlierDistance;
        ENUM_START_STRATEGY _start;
        readonly Dictionary<int, int[]> _userCases = new Dictionary<int, int[]>();
        readonly Dictionary<int, double[]> _userMeans = new Dictionary<int, double[]>();

        public void SetParameters(int minGroups, int maxGroups, int replications, int maxIterations, int minGroupSize, double outlierDistance, ENUM_START_STRATEGY start, int seed, bool showSortedDeviations, bool tabulateAllSolutions)
        {
            MinGroups = minGroups; MaxGroups = maxGroups;
            _replications = Math.Max(1, replications); _maxIterations = maxIterations; _minGroupSize = minGroupSize;
            _outlierDistance = outlierDistance; _start = start; _seed = seed;
            ShowSortedDeviations = showSortedDeviations; TabulateAllSolutions = tabulateAllSolutions;
        }

        public void AddUserStartCase(int caseNum, ref int[] groups) { _userCases[caseNum] = (int[])groups.Clone(); }

        public void AddUserGroupMeans(int numGroups, ref double[] means) { _userMeans[numGroups] = (double[])means.Clone(); }

        static readonly string[] StartNames = { "distance-based", "hierarchical-based", "density-based", "mixed", "random", "user case", "user means" };

        protected override void Compute()
        {
            var rng = NewRandom(_seed);
            bool user = _start == ENUM_START_STRATEGY.SS_USER_CASE || _start == ENUM_START_STRATEGY.SS_USER_MEAN;
            int reps = user ? 1 : _replications;
            for (int g = MinGroups; g <= MaxGroups; g++)
            {
                if (g >= Data.Length)
                {
                    Log(string.Format("\nThe {0}-group solution was skipped: there are only {1} cases.\n", g, Data.Length), 1);
                    continue;
                }
                var runs = new List<int[]>();
                for (int r = 0; r < reps; r++)
                    runs.Add(ClusterAlgorithms.KMeans(Data, StartCentres(g, rng, r), _maxIterations, _minGroupSize, _outlierDistance));
                // reproducibility: mean adjusted agreement with the other replicates; ties go to the tighter solution
                var agreement = runs.Select((m, r) => reps == 1 ? 1 : runs.Where((o, s) => s != r).Average(o => ClusterAlgorithms.AdjustedAgreement(m, o))).ToArray();
                var spread = runs.Select(m => Spread(m, g)).ToArray();
                int best = Enumerable.Range(0, reps).OrderByDescending(r => agreement[r]).ThenBy(r => spread[r]).First();
                bool small = Enumerable.Range(0, g).Any(k => runs[best].Count(x => x == k) < _minGroupSize);
                AddSolution(g, runs[best], string.Format("K-Means solution with {0} groups ({1} start, replicate {2} of {3}, reproducibility {4:F3}, within-group sum of squares {5:F3}){6}",
                    g, StartNames[(int)_start], best + 1, reps, agreement[best], spread[best], small ? "\n  Some groups stay below the minimum group size of " + _minGroupSize + "." : ""),
                    _outlierDistance, (g - MinGroups + 1.0) / (MaxGroups - MinGroups + 1));
            }
        }

        double[][] StartCentres(int g, Random rng, int rep)
        {
            if (_start == ENUM_START_STRATEGY.SS_USER_CASE)
                return ClusterAlgorithms.Means(Data, GivenMembership(_userCases, g - MinGroups, g), g, null);
            if (_start != ENUM_START_STRATEGY.SS_USER_MEAN)
                return ClusterAlgorithms.Start(Data, g, _start, rng, rep);
            if (!_userMeans.TryGetValue(g, out var flat) || flat.Length != g * Data[0].Length)
                throw new InvalidOperationException(string.Format("No user means were given for {0} groups.", g));
            int p = Data[0].Length;
            return Enumerable.Range(0, g).Select(k => flat.Skip(k * p).Take(p).ToArray()).ToArray();
        }

        double Spread(int[] m, int g)
        {
            var c = ClusterAlgorithms.Means(Data, m, g, null);
            return Data.Select((x, i) => ClusterAlgorithms.Dist2(x, c[m[i]])).Sum();
        }
    }
}
