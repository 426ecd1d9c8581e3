/*
 * Checks that a K-means cluster engine, created from its COM class ID, refuses to estimate when
 * the unlock handshake uses a table that differs from the program's own. Engine creates the
 * object, runs unlock step A and, if both sides accept, step B with an UnlockModule client. It
 * then labels two variables and adds every case. ProgramPrimes reaches the program's table by
 * reflection, and the test clones and alters it before passing it in.
 */
using System;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cluster.Project;
using BRASATEC.Desktop.Legacy.Licensing;
using Interop.Analysis.Cluster.Engine.CoClusterEngine;
using Interop.Legacy.BRASATECUnlockModule;
using Xunit;

namespace BRASATEC.Tests
{
    public class ClusterEngineTests
    {
        const string KMeans = "CBC01804-5205-11D1-A694-444553540000";

        /// <summary>
        /// Points 0 to 19 sit near the origin and 20 to 39 near (10, 10), each offset by at most
        /// 1.2 per axis. For example, i = 23 gives 10 + 3 × 0.3 = 10.9 and 10 + 2 × 0.2 = 10.4.
        /// </summary>
        static readonly double[][] Clouds = Enumerable.Range(0, 40)
            .Select(i => new[] { (i < 20 ? 0 : 10) + i % 5 * 0.3, (i < 20 ? 0 : 10) + i % 7 * 0.2 }).ToArray();

        class Log : IClusterStatus
        {
            public string Text = "";
            public void AddMessage(string text, double progress) { Text += text; }
            public void SetFinalReport(string file) { }
        }

        /// <summary>The program's table (internal to BRASATEC.Desktop.Data.Cluster.Project).</summary>
        static int[,] ProgramPrimes => (int[,])typeof(ClusterProject).Assembly
            .GetType("BRASATEC.Desktop.Data.Cluster.Project.ModulePrimes").GetField("ClusterEngine_v3").GetValue(null);

        /// <summary>Creates the engine as ClusterProject does, runs the unlock handshake with the table and adds the cases.</summary>
        static T Engine<T>(string clsid, int[,] primes, double[][] cases) where T : class
        {
            var engine = Activator.CreateInstance(ComClassFactory.GetTypeFromCLSID(new Guid(clsid)));
            var module = (IUnlockModule)engine;
            var client = new UnlockModule();
            client.Init();
            client.SetPrimes(primes);
            int[] info = null;
            client.GenerateClientUnlockAKey(ref info);
            // Step B runs only when the engine accepts the client's A key and the client verifies
            // the engine's reply. Otherwise the engine is left without step B.
            if (module.UnlockA(ref info) && client.VerifyServerUnlockAKey(info))
            {
                client.GenerateClientUnlockBKey(ref info);
                module.UnlockB(ref info);
            }
            var cluster = (IClusterEngine)engine;
            var labels = new[] { "X", "Y" };
            cluster.SetVariableLabels(ref labels);
            string fail = null;
            for (int i = 0; i < cases.Length; i++)
                Assert.True(cluster.AddCase(i, ref cases[i], ref fail));
            return (T)engine;
        }

        [Fact]
        public void WrongUnlockTableMakesEstimateRefuse()
        {
            var wrong = (int[,])ProgramPrimes.Clone();
            // Altering one entry is enough for the table to differ from the program's.
            wrong[2, 1]++;
            var engine = Engine<IKMeansEngine>(KMeans, wrong, Clouds);
            engine.SetParameters(2, 2, 1, 100, 1, 0.0, ENUM_START_STRATEGY.SS_DISTANCE, 5, false, false);
            var log = new Log();

            // The refusal shows as a false return, and the reason reaches the status log passed to
            // Estimate.
            Assert.False(engine.Estimate(log));
            Assert.Contains("locked", log.Text);
        }
    }
}
