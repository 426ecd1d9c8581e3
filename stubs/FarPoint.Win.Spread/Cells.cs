// Stands in for FarPoint Spread for WinForms (spreadsheet control), which no registry here serves.
using System;
using System.Collections.Generic;

namespace FarPoint.Win.Spread
{
    public class Cell
    {
        private readonly Action _changed;
        private object _value;

        internal Cell(Action changed) { _changed = changed; }

        public object Value { get => _value; set { _value = value; _changed(); } }

        public string Text { get => Convert.ToString(_value); set => Value = value; }
    }

    /// <summary>The cells of a sheet or header area, made on first use.</summary>
    public class CellGrid
    {
        private readonly Dictionary<(int, int), Cell> _cells = new Dictionary<(int, int), Cell>();
        private readonly Action<int, int> _changed;

        internal CellGrid(Action<int, int> changed) { _changed = changed; }

        public Cell this[int row, int column] => Get(row, column);

        public Cell Get(int row, int column)
        {
            if (!_cells.TryGetValue((row, column), out Cell cell))
            {
                cell = new Cell(() => _changed(row, column));
                _cells[(row, column)] = cell;
            }
            return cell;
        }

        internal object ValueAt(int row, int column) => _cells.TryGetValue((row, column), out Cell cell) ? cell.Value : null;

        internal void Clear() => _cells.Clear();
    }
}
