using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization.Formatters.Binary;

namespace BRASATEC.Shared.SpecializedCollections
{
    /// <summary>
    /// A list kept in a temporary file instead of the managed heap: items (of a [Serializable]
    /// type) are appended through a writer and read back by index from a memory-mapped view.
    /// </summary>
    public sealed class MemoryMappedList<T> : IDisposable
    {
        private readonly string _file = Path.GetTempFileName();
        private readonly List<long> _offsets = new List<long>();
        private readonly object _lock = new object();
        private MemoryMappedFile _map;
        private long _length;

        public int Count => _offsets.Count;

        public T this[int index]
        {
            get
            {
                long start = _offsets[index];
                long end = index + 1 < _offsets.Count ? _offsets[index + 1] : _length;
                lock (_lock)
                {
                    if (_map == null)
                    {
                        _map = MemoryMappedFile.CreateFromFile(_file, FileMode.Open, null, 0, MemoryMappedFileAccess.Read);
                    }
                    using (var view = _map.CreateViewStream(start, end - start, MemoryMappedFileAccess.Read))
                    {
                        return (T)new BinaryFormatter().Deserialize(view);
                    }
                }
            }
        }

        /// <summary>Opens a writer that appends to the list; reading waits until it is disposed.</summary>
        public MemoryMappedListWriter<T> GetWriter()
        {
            lock (_lock)
            {
                _map?.Dispose();
                _map = null;
            }
            return new MemoryMappedListWriter<T>(new FileStream(_file, FileMode.Append, FileAccess.Write), this);
        }

        internal void Added(long offset)
        {
            _offsets.Add(offset);
        }

        internal void Closed(long length)
        {
            _length = length;
        }

        public void Dispose()
        {
            _map?.Dispose();
            _map = null;
            File.Delete(_file);
        }
    }
}
