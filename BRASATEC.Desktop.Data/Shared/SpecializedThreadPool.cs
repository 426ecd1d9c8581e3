using System;
using System.Collections.Generic;
using System.Threading;

namespace BRASATEC.Shared.SpecializedThreadPool
{
    /// <summary>
    /// Runs queued work in order on background threads. Each item carries a weight (its estimated
    /// memory cost in bytes); an item starts only while the weights of the running items plus its
    /// own stay within the capacity, or when nothing else runs, and at most one item per processor
    /// runs at a time.
    /// </summary>
    public sealed class SpecializedThreadPool : IDisposable
    {
        private const long Capacity64 = 4L << 30, Capacity32 = 1L << 30;

        private readonly long _capacity = Environment.Is64BitProcess ? Capacity64 : Capacity32;
        private readonly int _maxRunning = Environment.ProcessorCount;
        private readonly Queue<KeyValuePair<long, Action>> _queue = new Queue<KeyValuePair<long, Action>>();
        private readonly object _lock = new object();
        private long _runningWeight;
        private int _runningCount;
        private bool _disposed;

        public void QueueWork(long weight, Action work)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(nameof(SpecializedThreadPool));
                }
                _queue.Enqueue(new KeyValuePair<long, Action>(weight, work));
                StartReadyWork();
            }
        }

        // Called under the lock.
        private void StartReadyWork()
        {
            while (_queue.Count > 0 && _runningCount < _maxRunning
                && (_runningCount == 0 || _runningWeight + _queue.Peek().Key <= _capacity))
            {
                var item = _queue.Dequeue();
                _runningWeight += item.Key;
                _runningCount++;
                new Thread(() => Run(item)) { IsBackground = true }.Start();
            }
        }

        private void Run(KeyValuePair<long, Action> item)
        {
            try
            {
                item.Value();
            }
            finally
            {
                lock (_lock)
                {
                    _runningWeight -= item.Key;
                    _runningCount--;
                    if (!_disposed)
                    {
                        StartReadyWork();
                    }
                }
            }
        }

        /// <summary>Drops the work not yet started; running work finishes.</summary>
        public void Dispose()
        {
            lock (_lock)
            {
                _disposed = true;
                _queue.Clear();
            }
        }
    }
}
