using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BRASATEC.Files.Writers.Csv
{
    /// <summary>
    /// Writes CSV records separated by the locale's list separator. A field holding the
    /// separator, a quote or a line break is quoted, with inner quotes doubled.
    /// </summary>
    public class CsvFileWriter : IDisposable
    {
        private readonly string _separator;
        private StreamWriter _writer;

        public CsvFileWriter(string file, CultureInfo locale)
        {
            _separator = (locale ?? CultureInfo.CurrentCulture).TextInfo.ListSeparator;
            _writer = new StreamWriter(file, false, Encoding.UTF8);
        }

        public void WriteRecord(IEnumerable<string> fields)
        {
            _writer.Write(string.Join(_separator, fields.Select(Quote)));
            _writer.Write("\r\n");
        }

        private string Quote(string field)
        {
            field = field ?? string.Empty;
            if (field.Contains(_separator) || field.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0)
            {
                return "\"" + field.Replace("\"", "\"\"") + "\"";
            }
            return field;
        }

        public void Dispose()
        {
            _writer?.Dispose();
            _writer = null;
        }
    }
}
