using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>The most recently used project files, newest first, at most <see cref="Limit"/> of them.</summary>
    public class MruManager
    {
        private readonly List<string> _files = new List<string>();

        public MruManager(int limit, IEnumerable<string> files = null)
        {
            Limit = limit;
            foreach (var file in (files ?? Enumerable.Empty<string>()).Reverse())
                Add(file);
        }

        public int Limit { get; }

        /// <summary>Raised whenever the list changes.</summary>
        public event EventHandler Changed;

        /// <summary>Puts the file at the top, dropping an earlier entry for it and any beyond the limit.</summary>
        public void Add(string file)
        {
            if (string.IsNullOrWhiteSpace(file))
                return;
            file = Path.GetFullPath(file);
            _files.RemoveAll(f => string.Equals(f, file, StringComparison.Ordinal));
            _files.Insert(0, file);
            if (_files.Count > Limit)
                _files.RemoveRange(Limit, _files.Count - Limit);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Remove(string file)
        {
            if (_files.RemoveAll(f => string.Equals(f, file, StringComparison.Ordinal)) > 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        public string[] GetFileList() => _files.ToArray();
    }
}
