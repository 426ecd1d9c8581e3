/*
 * Checks two building blocks through their public members: range-checked settings that must
 * survive XML serialization, and an adapter that drives a legacy progress meter through Report
 * calls and turns the meter's cancel answer into a cancellation token. A hand-written IStatus
 * double records what the adapter does to the meter, so the tests can read back the position,
 * count the cancel polls and see the final End call.
 */
using System.IO;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Shared.Progress.Abstractions;
using Xunit;

namespace BRASATEC.Tests
{
    public class AbstractionsTests
    {
        /// <summary>
        /// Public fields rather than properties, so XmlSerializer writes and reads them; the test
        /// treats the arguments as a default of 10 and a range of 1 to 100.
        /// </summary>
        public class Params
        {
            public IntegerSetting Draws = new IntegerSetting(10, 1, 100);
            public BooleanSetting Save = new BooleanSetting(false);
        }

        [Fact]
        public void IntegerSettingChecksRangeAndRoundTripsItsValue()
        {
            var p = new Params();
            p.Draws.Value = 100;
            Assert.True(p.Draws.IsValid);
            // 101 is one past the upper bound. The value is still stored and only IsValid turns
            // false, which is why the round trip below is expected to read 101 back.
            p.Draws.Value = 101;
            Assert.False(p.Draws.IsValid);
            // Comparing p.Draws with an int relies on a conversion from IntegerSetting; the
            // current value 101 differs from 10 while Default stays 10.
            Assert.True(p.Draws != 10 && p.Draws.Default == 10);

            p.Save.Value = true;
            var serializer = new XmlSerializer(typeof(Params));
            var writer = new StringWriter();
            serializer.Serialize(writer, p);
            // Only the value is expected in the XML; the text must not mention Min at all.
            Assert.DoesNotContain("Min", writer.ToString());
            var back = (Params)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(101, (int)back.Draws);
            Assert.True(back.Save);
        }

        /// <summary>
        /// Records the last position set, counts every CheckForCancel call and answers it with
        /// whatever Cancel holds, so the test can switch cancellation on between two reports.
        /// </summary>
        private class Meter : IStatus
        {
            public int Position, Polls;
            public bool Cancel, Ended;
            public void Begin() { }
            public bool CheckForCancel() { Polls++; return Cancel; }
            public bool EnableCancel(bool enable) => true;
            public void EnableVisualProgress(bool enable) { }
            public void IncrementPosition(string message) { }
            public void SetParameters(int min, int max, int increment) { }
            public void SetPosition(int position, string message) => Position = position;
            public void End() => Ended = true;
            public void SetDefaultMessage(string message) { }
            public void RestoreDefaultMessage() { }
            public string GetMessage() => "";
            public void SetMessage(string format, params object[] args) { }
            public void SetMessage(string message) { }
        }

        [Fact]
        public void AdapterShowsProgressAndTurnsCancelIntoToken()
        {
            var meter = new Meter();
            // With both flags true, each Report is expected to move the meter and poll
            // CheckForCancel. The second adapter below passes false for both and expects neither.
            using (var adapter = new LegacyProgressMeterToIProgressAdapter(meter, true, true))
            {
                adapter.Report(new ProgressUpdate(0.25, "a"));
                // A fraction of 0.25 is expected to become position 25, so the meter is driven on
                // a scale of 0 to 100.
                Assert.Equal(25, meter.Position);
                Assert.False(adapter.CancellationToken.IsCancellationRequested);
                // Setting Cancel alone changes nothing. The token only turns cancelled at the next
                // Report, when the adapter polls the meter.
                meter.Cancel = true;
                adapter.Report(new ProgressUpdate(0.5, "b"));
                Assert.True(adapter.CancellationToken.IsCancellationRequested);
            }
            // Disposing the adapter must call End on the meter.
            Assert.True(meter.Ended);

            using (var quiet = new LegacyProgressMeterToIProgressAdapter(meter, false, false))
            {
                // Polls is read before reporting, so the assertion proves that this Report made no
                // CheckForCancel call.
                var polls = meter.Polls;
                quiet.Report(new ProgressUpdate(1.0));
                Assert.Equal(polls, meter.Polls);
                Assert.False(quiet.CancellationToken.IsCancellationRequested);
            }
        }
    }
}
