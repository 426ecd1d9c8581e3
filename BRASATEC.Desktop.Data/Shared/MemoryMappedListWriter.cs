/*
 * Appends items to a file stream with a BinaryFormatter, telling the owning list where each item
 * starts before writing it, and where the data ends when disposed, before it disposes the stream.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BRASATEC.Shared.SpecializedCollections
{
    /// <summary>Appends items to a <see cref="MemoryMappedList{T}"/>'s file.</summary>
    public sealed class MemoryMappedListWriter<T> : IDisposable
    {
        private readonly FileStream _stream;
        private readonly MemoryMappedList<T> _list;
        private readonly BinaryFormatter _formatter = new BinaryFormatter();

        internal MemoryMappedListWriter(FileStream stream, MemoryMappedList<T> list)
        {
            _stream = stream;
            _list = list;
        }

        public void Add(T item)
        {
            // The position is read before serializing, so the list is given the offset at which
            // this item begins.
            _list.Added(_stream.Position);
            _formatter.Serialize(_stream, item);
        }

        public void Dispose()
        {
            _list.Closed(_stream.Position);
            _stream.Dispose();
        }
    }
}
