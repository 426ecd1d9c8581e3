using System.IO;
using System.Text;

namespace BRASATEC.Shared.MemoryFile
{
    /// <summary>
    /// A binary record built in memory, field by field, in the layout of
    /// <see cref="BinaryWriter"/> (little-endian numbers, bool as one byte, strings as a
    /// length-prefixed UTF-8 run), so a <see cref="BinaryReader"/> reads it back in the same order.
    /// </summary>
    public class MemoryFile
    {
        private readonly MemoryStream _stream = new MemoryStream();
        private readonly BinaryWriter _writer;

        public MemoryFile()
        {
            _writer = new BinaryWriter(_stream, Encoding.UTF8);
        }

        public byte[] BufferContents
        {
            get
            {
                _writer.Flush();
                return _stream.ToArray();
            }
        }

        public void Write(uint value) => _writer.Write(value);

        public void Write(int value) => _writer.Write(value);

        public void Write(short value) => _writer.Write(value);

        public void Write(bool value) => _writer.Write(value);

        public void Write(double value) => _writer.Write(value);

        public void Write(string value) => _writer.Write(value ?? string.Empty);
    }
}
