/*
 * Tests for licensing. A theory checks that, when the license server refuses, each product keeps
 * its demonstration limit without throwing. A fact runs the unlock handshake between a client
 * module and an engine module and shows it succeeds only when both were set up from the same
 * table. Handshake reports both the client's check of the engine's reply and the engine's final
 * state.
 */
using System.Threading.Tasks;
using BRASATEC.Desktop.Legacy.Licensing;
using BRASATEC.Desktop.Licensing.LicenseManager;
using Interop.Legacy.BRASATECUnlockModule;
using Prism.Events;
using Xunit;

namespace BRASATEC.Tests
{
    public class LicensingTests
    {
        /// <summary>
        /// The client in Handshake always uses Table, while the engine is built from either table.
        /// </summary>
        private static readonly int[,] Table = { { 79411, 83557, 85453, 64187 }, { 32027, 78511, 12253, 79349 }, { 67933, 91867, 92077, 60887 } };
        private static readonly int[,] OtherTable = { { 1613, 1109, 1301, 5521 }, { 8537, 4241, 3593, 6863 }, { 4759, 6257, 5431, 2027 } };

        [Theory]
        [InlineData(ProductCode.CBCHB, LicenseComponent.Run, 5)]
        [InlineData(ProductCode.CCEA, LicenseComponent.Cases, 50)]
        [InlineData(ProductCode.HBReg, LicenseComponent.Respondents, 50)]
        [InlineData(ProductCode.LatentClassAnalysis, LicenseComponent.Analysis, 50)]
        public async Task RefusedServerLeavesDemonstrationLimit(ProductCode product, LicenseComponent component, int limit)
        {
            // as the CBC/HB Automation builds it: a refusal is an answer, not a failure, so nothing throws
            var manager = new LicenseManager(new Licensing(throwExceptions: true), new EventAggregator());
            // Limits are read only after UpdateLicensesAsync completes; each product and component
            // pair then answers with the listed limit.
            await manager.UpdateLicensesAsync();
            Assert.Equal(limit, manager.GetLicenseLimit(product, component));
        }

        [Fact]
        public void HandshakeUnlocksOnlyWithTheSameTable()
        {
            // With matching tables, the client verifies the engine's A reply and the engine ends
            // unlocked.
            Assert.True(Handshake(new UnlockModuleServer(Table), out bool verified));
            Assert.True(verified);

            // A different table makes both the client's check and the engine's unlock fail.
            Assert.False(Handshake(new UnlockModuleServer(OtherTable), out verified));
            Assert.False(verified);
        }

        // The call order of CBCHBProject.GetEstimationEngine; key B is sent even after a failed check so the engine's own check is tested.
        private static bool Handshake(UnlockModuleServer engine, out bool verified)
        {
            var um = new UnlockModule();
            // Init runs before SetPrimes and before any key is generated.
            um.Init();
            um.SetPrimes(Table);
            int[] words = null;
            // words starts null and is filled by the client, then rewritten in place by the engine
            // through ref before the client checks the reply.
            um.GenerateClientUnlockAKey(ref words);
            Assert.True(engine.UnlockA(ref words));
            verified = um.VerifyServerUnlockAKey(words);
            // The same array is reused for key B.
            um.GenerateClientUnlockBKey(ref words);
            // Success needs UnlockB to accept the key and the engine to report itself unlocked
            // afterwards.
            return engine.UnlockB(ref words) && engine.IsUnlocked;
        }
    }
}
