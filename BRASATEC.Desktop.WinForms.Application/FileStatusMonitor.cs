/*
 * Polls watched files on a System.Threading.Timer and calls each file's callback when its
 * last-write time changes or it appears or disappears. Watches live in a dictionary keyed by path.
 * All access to it is under a lock, since polls run on thread-pool threads while the callers add
 * and clear watches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>Polls files and reports each change or deletion to the file's callback (on a timer thread).</summary>
    public class FileStatusMonitor
    {
        private readonly Dictionary<string, Watch> _watches = new Dictionary<string, Watch>();
        private readonly Timer _timer;

        public FileStatusMonitor(int intervalMs)
        {
            // The first poll comes after one interval, and later polls repeat at the same
            // interval.
            _timer = new Timer(_ => Poll(), null, intervalMs, intervalMs);
        }

        /// <summary>Watches the file; <paramref name="onChanged"/> gets the file and whether it was deleted.</summary>
        public void WatchFile(string file, Action<string, bool> onChanged)
        {
            if (string.IsNullOrEmpty(file))
                return;
            lock (_watches)
                _watches[file] = new Watch { Callback = onChanged, Stamp = StampOf(file) };
        }

        public void UnwatchAll()
        {
            lock (_watches)
                _watches.Clear();
        }

        /// <summary>Checks every watched file once.</summary>
        public void Poll()
        {
            var changed = new List<KeyValuePair<string, Watch>>();
            lock (_watches)
                foreach (var pair in _watches)
                {
                    var stamp = StampOf(pair.Key);
                    // A missing file stamps as DateTime.MinValue, so both deletion and recreation
                    // count as changes.
                    if (stamp != pair.Value.Stamp)
                    {
                        pair.Value.Stamp = stamp;
                        changed.Add(pair);
                    }
                }
            // Callbacks run after the lock is released, so they can call WatchFile or UnwatchAll
            // without changing the dictionary during its enumeration.
            foreach (var pair in changed)
                pair.Value.Callback?.Invoke(pair.Key, pair.Value.Stamp == DateTime.MinValue);
        }

        private static DateTime StampOf(string file) => File.Exists(file) ? File.GetLastWriteTimeUtc(file) : DateTime.MinValue;

        private class Watch
        {
            public Action<string, bool> Callback;
            public DateTime Stamp;
        }
    }
}
