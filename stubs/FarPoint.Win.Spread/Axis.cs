// Stands in for FarPoint Spread for WinForms (spreadsheet control), which no registry here serves.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace FarPoint.Win.Spread
{
    /// <summary>A row or column of a sheet or header area; changes to size or colour redraw the grid.</summary>
    public class AxisItem
    {
        private readonly Action _changed;
        private float _size;
        private Color _backColor = Color.Empty;

        internal AxisItem(Action changed, float size) { _changed = changed; _size = size; }

        /// <summary>Set for a column of the sheet, to measure its text.</summary>
        internal Func<float> Measure;

        public float Width { get => _size; set { _size = value; _changed(); } }
        public float Height { get => _size; set { _size = value; _changed(); } }
        public Color BackColor { get => _backColor; set { _backColor = value; _changed(); } }
        public object CellType { get; set; }
        public LineBorder Border { get; set; }
        public bool Resizable { get; set; } = true;
        public VisualStyles VisualStyles { get; set; }

        /// <summary>The width that shows the column's header and values in full.</summary>
        public float GetPreferredWidth() => Measure?.Invoke() ?? _size;
    }

    public class AxisCollection
    {
        private readonly List<AxisItem> _items = new List<AxisItem>();
        private readonly Action _changed;
        private readonly float _size;
        private readonly Action<int, AxisItem> _made;

        internal AxisCollection(Action changed, float size, Action<int, AxisItem> made = null)
        {
            _changed = changed; _size = size; _made = made;
            Default = new AxisItem(changed, size);
        }

        public AxisItem Default { get; }

        public AxisItem this[int index] => Get(index);

        public AxisItem Get(int index)
        {
            while (_items.Count <= index)
            {
                var item = new AxisItem(_changed, _size);
                _made?.Invoke(_items.Count, item);
                _items.Add(item);
            }
            return _items[index];
        }

        internal AxisItem Find(int index) => index < _items.Count ? _items[index] : null;

        internal void Clear() => _items.Clear();
    }

    /// <summary>A header or footer area: its cells, rows, columns and style.</summary>
    public class SheetHeader
    {
        internal SheetHeader(Action changed, float rowHeight, float columnWidth)
        {
            Cells = new CellGrid((r, c) => changed());
            Rows = new AxisCollection(changed, rowHeight);
            Columns = new AxisCollection(changed, columnWidth);
        }

        public CellGrid Cells { get; }
        public AxisCollection Rows { get; }
        public AxisCollection Columns { get; }
        public StyleInfo DefaultStyle { get; } = new StyleInfo();
        public HeaderAutoText AutoText { get; set; }
        public int ColumnCount { get; set; } = 1;
    }
}
