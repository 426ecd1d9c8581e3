using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Shared.ReportGrid.Core
{
    /// <summary>
    /// A report written as rows of cells: Write adds a cell to the current row, LineFeed ends it.
    /// </summary>
    public class ReportGridData
    {
        private readonly List<List<ReportGridCell>> _rows = new List<List<ReportGridCell>>();
        private List<ReportGridCell> _current;

        public string Title { get; private set; }

        /// <summary>Starts writing under <paramref name="title"/>; <paramref name="clear"/> drops earlier rows.</summary>
        public void BeginWriting(bool clear, string title)
        {
            if (clear)
            {
                _rows.Clear();
                _current = null;
            }
            Title = title;
        }

        public void Write(object value, ReportGridContentType type = ReportGridContentType.Text, string format = null, ReportGridAlignment alignment = ReportGridAlignment.Left, ReportGridCellStyles styles = ReportGridCellStyles.None)
        {
            if (_current == null)
            {
                _current = new List<ReportGridCell>();
                _rows.Add(_current);
            }
            _current.Add(new ReportGridCell(value, format, alignment));
        }

        /// <summary>Ends the current row.</summary>
        public void LineFeed()
        {
            LineFeed(1);
        }

        /// <summary>Ends the current row; each further count adds an empty row.</summary>
        public void LineFeed(int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (_current == null)
                {
                    _rows.Add(new List<ReportGridCell>());
                }
                _current = null;
            }
        }

        public void FinishedWriting()
        {
            _current = null;
        }

        /// <summary>
        /// The report as plain text: cells of rows with more than one cell are set in columns as
        /// wide as their widest such cell; single-cell rows run on.
        /// </summary>
        public override string ToString()
        {
            var widths = new List<int>();
            foreach (var row in _rows.Where(r => r.Count > 1))
            {
                for (int c = 0; c < row.Count; c++)
                {
                    if (c == widths.Count)
                    {
                        widths.Add(0);
                    }
                    widths[c] = Math.Max(widths[c], row[c].Text.Length);
                }
            }
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(Title))
            {
                sb.AppendLine(Title).AppendLine();
            }
            foreach (var row in _rows)
            {
                var line = new StringBuilder();
                for (int c = 0; c < row.Count; c++)
                {
                    var cell = row[c];
                    int width = row.Count > 1 ? widths[c] : 0;
                    line.Append(cell.Alignment == ReportGridAlignment.Right ? cell.Text.PadLeft(width) : cell.Text.PadRight(width));
                    if (c < row.Count - 1)
                    {
                        line.Append("  ");
                    }
                }
                sb.AppendLine(line.ToString().TrimEnd());
            }
            return sb.ToString();
        }
    }
}
