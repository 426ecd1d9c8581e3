using System;
using System.Diagnostics;

namespace BRASATEC.Diagnostics.Core
{
    /// <summary>Writes the time a labelled block took to the trace output when finished or disposed.</summary>
    public sealed class TraceTimer : IDisposable
    {
        private readonly string _label;
        private readonly Stopwatch _watch = Stopwatch.StartNew();

        public TraceTimer(string label)
        {
            _label = label;
        }

        /// <summary>Stops the timer and writes the elapsed time once.</summary>
        public void Finish()
        {
            if (!_watch.IsRunning)
                return;
            _watch.Stop();
            Trace.WriteLine($"{_label}: {_watch.Elapsed.TotalMilliseconds:0} ms");
        }

        public void Dispose() => Finish();
    }
}
