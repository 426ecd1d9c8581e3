using System;
using System.Threading;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Desktop.Legacy.Progress
{
    /// <summary>
    /// Shows IProgress reports (Value 0..1) on a legacy status meter and turns the meter's cancel request into a
    /// cancelled CancellationToken. A null status is allowed: reports are then dropped and nothing cancels.
    /// </summary>
    public sealed class LegacyProgressMeterToIProgressAdapter : IProgress<ProgressUpdate>, IDisposable
    {
        private readonly IStatus _status;
        private readonly bool _beginAndEnd;
        private readonly bool _allowCancel;
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

        /// <param name="beginAndEnd">Set the meter to 0..100 and begin it now, end it on Dispose.</param>
        /// <param name="allowCancel">Let the user cancel; each report then asks the meter whether they did.</param>
        public LegacyProgressMeterToIProgressAdapter(IStatus status, bool beginAndEnd, bool allowCancel)
        {
            _status = status;
            _beginAndEnd = beginAndEnd && status != null;
            _allowCancel = allowCancel && status != null;
            if (_beginAndEnd)
            {
                _status.SetParameters(0, 100, 1);
                _status.Begin();
            }
            if (_allowCancel)
                _status.EnableCancel(true);
        }

        public CancellationToken CancellationToken => _cancellation.Token;

        public void Report(ProgressUpdate value)
        {
            if (_status == null)
                return;
            _status.SetPosition((int)Math.Round(Math.Max(0.0, Math.Min(1.0, value.Value)) * 100.0), value.Status);
            if (_allowCancel && !_cancellation.IsCancellationRequested && _status.CheckForCancel())
                _cancellation.Cancel();
        }

        public void Dispose()
        {
            if (_allowCancel)
                _status.EnableCancel(false);
            if (_beginAndEnd)
                _status.End();
            _cancellation.Dispose();
        }
    }
}
