// Stands in for FarPoint Spread for WinForms (spreadsheet control), which no registry here serves.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
    /// <summary>One sheet: its cell values, row and column counts and sizes, and its header areas.</summary>
    public class SheetView : ISupportInitialize
    {
        private int _rowCount, _columnCount;
        private bool _suspended;

        public SheetView()
        {
            Cells = new CellGrid(OnCellChanged);
            Columns = new AxisCollection(OnChanged, 60f, (i, column) => column.Measure = () => MeasureColumn(i));
            Rows = new AxisCollection(OnChanged, 20f);
            ColumnHeader = new SheetHeader(OnChanged, 20f, 60f);
            RowHeader = new SheetHeader(OnChanged, 20f, 35f);
            ColumnFooter = new SheetHeader(OnChanged, 20f, 60f);
            SheetCorner = new SheetHeader(OnChanged, 20f, 35f);
        }

        internal event Action Changed;
        internal event Action<int, int> CellChanged;

        public CellGrid Cells { get; }
        public AxisCollection Columns { get; }
        public AxisCollection Rows { get; }
        public SheetHeader ColumnHeader { get; }
        public SheetHeader RowHeader { get; }
        public SheetHeader ColumnFooter { get; }
        public SheetHeader SheetCorner { get; }
        public StyleInfo SheetCornerStyle { get; } = new StyleInfo();
        public StyleInfo ColumnFooterSheetCornerStyle { get; } = new StyleInfo();

        public int RowCount { get => _rowCount; set { _rowCount = value; OnChanged(); } }
        public int ColumnCount { get => _columnCount; set { _columnCount = value; OnChanged(); } }

        public Color GrayAreaBackColor { get; set; }
        public string SheetName { get; set; }
        public ReferenceStyle ReferenceStyle { get; set; }
        public DefaultSkins ActiveSkin { get; set; }
        /// <summary>
        /// This setting is only stored, since this stub never evaluates formulas, while FarPoint
        /// Spread recalculates them when AutoCalculation is on.
        /// </summary>
        public bool AutoCalculation { get; set; }
        public bool AutoGenerateColumns { get; set; }
        public OperationMode OperationMode { get; set; }

        /// <summary>Empties the sheet: no rows, columns, values or header texts.</summary>
        public void Reset()
        {
            Cells.Clear();
            Columns.Clear();
            Rows.Clear();
            ColumnHeader.Cells.Clear();
            RowHeader.Cells.Clear();
            _rowCount = _columnCount = 0;
            OnChanged();
        }

        public void BeginInit() => _suspended = true;

        public void EndInit()
        {
            _suspended = false;
            OnChanged();
        }

        internal string DisplayText(int row, int column)
        {
            object value = Cells.ValueAt(row, column);
            return Columns.Find(column)?.CellType is NumberCellType number ? number.Format(value) : Convert.ToString(value);
        }

        internal static string HeaderText(SheetHeader header, int row, int column, int number)
        {
            object value = header.Cells.ValueAt(row, column);
            // HeaderAutoText.Letters also gives numbers in this stub, while FarPoint Spread labels
            // column headers A, B, C under Letters.
            return value != null || header.AutoText == HeaderAutoText.Blank ? Convert.ToString(value) : number.ToString();
        }

        private float MeasureColumn(int column)
        {
            var texts = Enumerable.Range(0, _rowCount).Select(r => DisplayText(r, column)).Append(HeaderText(ColumnHeader, 0, column, column + 1));
            return texts.Max(t => TextRenderer.MeasureText(t ?? "", Control.DefaultFont).Width) + 10f;
        }

        private void OnChanged()
        {
            if (!_suspended) { Changed?.Invoke(); }
        }

        private void OnCellChanged(int row, int column)
        {
            if (!_suspended) { CellChanged?.Invoke(row, column); }
        }
    }
}
