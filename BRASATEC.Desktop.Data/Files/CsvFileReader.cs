using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BRASATEC.Files.Readers.Csv
{
    /// <summary>
    /// Reads a CSV file record by record. The field separator is the locale's list separator;
    /// quoted fields may hold separators, doubled quotes and line breaks.
    /// </summary>
    public class CsvFileReader : IDisposable
    {
        private readonly string _file;
        private readonly bool _hasHeader;
        private readonly char _separator;
        private StreamReader _reader;

        public CsvFileReader(string file, bool hasHeader, CultureInfo locale)
        {
            _file = file;
            _hasHeader = hasHeader;
            Locale = locale ?? CultureInfo.CurrentCulture;
            _separator = Locale.TextInfo.ListSeparator[0];
            SeekToBegin();
        }

        public CultureInfo Locale { get; }

        /// <summary>The header record, or null when the file was opened without one.</summary>
        public string[] ColumnLabels { get; private set; }

        /// <summary>File line (1-based) on which the last record read ends.</summary>
        public int Line { get; private set; }

        /// <summary>Goes back to the first record after the header.</summary>
        public void SeekToBegin()
        {
            _reader?.Dispose();
            _reader = new StreamReader(_file, Encoding.UTF8, true);
            Line = 0;
            if (_hasHeader)
            {
                ColumnLabels = ReadRecord();
            }
        }

        /// <summary>Reads the next record; an empty line gives an empty array, the end of file null.</summary>
        public string[] ReadRecord()
        {
            int ch = _reader.Read();
            if (ch == -1)
            {
                return null;
            }
            Line++;
            if (IsLineEnd(ch))
            {
                return new string[0];
            }
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (; ch != -1 && (quoted || !IsLineEnd(ch)); ch = _reader.Read())
            {
                char c = (char)ch;
                if (c == '"' && (quoted || field.Length == 0))
                {
                    // Inside quotes a doubled quote is one quote character.
                    if (quoted && _reader.Peek() == '"')
                    {
                        field.Append(c);
                        _reader.Read();
                    }
                    else
                    {
                        quoted = !quoted;
                    }
                }
                else if (!quoted && c == _separator)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    if (c == '\n')
                    {
                        Line++;
                    }
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        /// <summary>True at a line break outside quotes; a CR LF pair is consumed whole.</summary>
        private bool IsLineEnd(int ch)
        {
            if (ch == '\r' && _reader.Peek() == '\n')
            {
                _reader.Read();
            }
            return ch == '\r' || ch == '\n';
        }

        public void Dispose()
        {
            _reader?.Dispose();
            _reader = null;
        }
    }
}
