// Stands in for the CBC/HB estimation engine COM server (CoCbcHbEngine): the engine coclass.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Interop.Legacy.BRASATECUnlockModule;

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// Estimates a build file by hierarchical Bayes once the program has unlocked it: burn-in, then
    /// the saved phase whose every skip-th draw makes the point estimates. Reports through the status
    /// (message every log skip, cancel every iteration) and the graph (every graph skip).
    /// </summary>
    [Guid("CBC00801-5205-11D1-A694-444553540000")]
    public class CBCHBEngineClass : CBCHBEngine, IUnlockModule
    {
        private readonly UnlockModuleServer _unlock = new UnlockModuleServer(ModulePrimes.CBCHBEngine_v5);

        public bool UnlockA(ref int[] words) => _unlock.UnlockA(ref words);

        public bool UnlockB(ref int[] words) => _unlock.UnlockB(ref words);

        public void Estimate(string bstrBuildFile, IUtilityGraph2 pGraph, ICBCHBStatus pStatus)
        {
            if (!_unlock.IsUnlocked)
                throw new UnauthorizedAccessException("The CBC/HB engine module is locked.");
            var build = new CbcHbBuild(bstrBuildFile);
            var s = build.Settings;
            var sampler = new HbMnlSampler(build, new HbMath(s.Seed));
            var graph = s.Silent ? null : pGraph;
            int total = s.BurnIn + s.SavedDraws * s.SkipDraws, previous = 0;
            var restart = s.OutputBase + ".res";
            if (File.Exists(restart))
            {
                previous = sampler.Restore(restart);
                File.Delete(restart);
            }
            double[] average = null;
            using (var output = new CbcHbOutput(build, sampler))
            {
                try
                {
                    output.Log($"\nCBC/HB estimation ({DateTime.Now}): {sampler.N} respondents, {sampler.P} parameters, {total} iterations ({s.BurnIn} burn-in)"
                        + (previous > 0 ? $", continuing {previous} iterations of restart data" : ""));
                    output.Log($"{"Iteration",10}{"Jump size",12}{"Acceptance",12}{"RLH",10}{"Avg Var",12}{"Param RMS",12}");
                    graph?.ShowGraph(s.Title);
                    graph?.SetGraphLegendText(s.GraphData == 1 ? "Exponential moving averages of the population means" : "Population means", "Iterations", "Utility");
                    graph?.SetGraphXScale(s.BurnIn, total);
                    for (int it = 1; it <= total; it++)
                    {
                        sampler.Iterate();
                        output.Successive(it);
                        if (it > s.BurnIn && (it - s.BurnIn) % s.SkipDraws == 0)
                            output.Use(it);
                        var alpha = Enumerable.Range(0, sampler.P).Select(k => sampler.Theta[0, k]).ToArray();
                        average = average == null || s.GraphData != 1 ? alpha : average.Select((v, k) => 0.99 * v + 0.01 * alpha[k]).ToArray();
                        string stats = $"Iteration {it} of {total}: RLH {sampler.MeanRlh:F3}, acceptance {sampler.Acceptance:P0}, jump size {sampler.Jump:F3}";
                        if (it % s.SkipLog == 0 || it == total)
                        {
                            double variance = Enumerable.Range(0, sampler.P).Average(k => sampler.D[k, k]);
                            double rms = Math.Sqrt(sampler.Betas.Average(b => b.Average(v => v * v)));
                            output.Log($"{it,10}{sampler.Jump,12:F4}{sampler.Acceptance,12:F3}{sampler.MeanRlh,10:F4}{variance,12:F4}{rms,12:F4}");
                            pStatus?.SetStatusMessage(stats);
                            graph?.AddProgressMessage(stats, (double)it / total);
                        }
                        if (graph != null && (it % s.SkipGraph == 0 || it == total))
                        {
                            var display = (double[])alpha.Clone();
                            graph.SetGraphUtilities(it, ref average, ref display);
                            graph.SetGraphStatistics(stats);
                        }
                        if ((pStatus?.CheckForCancel() ?? false) || (graph?.PumpGraphCheckIsCanceled() ?? false))
                            throw new OperationCanceledException("The estimation was cancelled.");
                    }
                    output.Finish(previous + total);
                    output.Log("Estimation finished.");
                }
                catch (OperationCanceledException e)
                {
                    output.Log(e.Message);
                    throw;
                }
                finally
                {
                    graph?.HideGraph();
                }
            }
        }
    }
}
