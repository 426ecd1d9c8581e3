// Stands in for FarPoint Spread for WinForms (spreadsheet control), which no registry here serves.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    /// <summary>The spreadsheet control: shows its first sheet's cells and headers in a read-only grid.</summary>
    public class FpSpread : Control, ISupportInitialize
    {
        /// <summary>
        /// The grid is always read-only, whatever OperationMode is set to, while FarPoint Spread
        /// lets users edit cells in the Normal mode.
        /// </summary>
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill, VirtualMode = true, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing
        };
        private bool _initializing;

        public FpSpread()
        {
            Sheets = new SheetViewCollection(this);
            Controls.Add(_grid);
            _grid.CellValueNeeded += (s, e) => e.Value = ActiveSheet?.DisplayText(e.RowIndex, e.ColumnIndex);
        }

        public SheetViewCollection Sheets { get; }
        public ScrollBarInfo HorizontalScrollBar { get; } = new ScrollBarInfo();
        public ScrollBarInfo VerticalScrollBar { get; } = new ScrollBarInfo();
        public TitleInfo TitleInfo { get; } = new TitleInfo();
        /// <summary>
        /// These settings are only stored here and change nothing on screen, unlike in FarPoint
        /// Spread, which applies them to the control.
        /// </summary>
        public bool AllowUserZoom { get; set; }
        public ClipboardOptions ClipboardOptions { get; set; }
        public SplitBoxPolicy ColumnSplitBoxPolicy { get; set; }
        public SplitBoxPolicy RowSplitBoxPolicy { get; set; }
        public DefaultFocusIndicatorRenderer FocusRenderer { get; set; }
        public ScrollBarPolicy HorizontalScrollBarPolicy { get; set; }
        public ScrollBarPolicy VerticalScrollBarPolicy { get; set; }
        public DefaultSpreadSkins Skin { get; set; }
        public bool TabStripInsertTab { get; set; }
        public TabStripPolicy TabStripPolicy { get; set; }
        public VisualStyles VisualStyles { get; set; }

        /// <summary>
        /// This stub always shows the first sheet, while FarPoint Spread shows whichever sheet is
        /// active, which its tab strip or ActiveSheetIndex can change.
        /// </summary>
        private SheetView ActiveSheet => Sheets.Count > 0 ? Sheets[0] : null;

        public void BeginInit() => _initializing = true;

        public void EndInit()
        {
            _initializing = false;
            Sync();
        }

        internal void Attach(SheetView sheet)
        {
            sheet.Changed += Sync;
            sheet.CellChanged += (r, c) =>
            {
                if (sheet == ActiveSheet && r < _grid.RowCount && c < _grid.ColumnCount) { _grid.InvalidateCell(c, r); }
            };
            Sync();
        }

        private void Sync()
        {
            SheetView sheet = ActiveSheet;
            if (_initializing || sheet == null) { return; }
            _grid.ColumnCount = sheet.ColumnCount;
            _grid.RowCount = sheet.RowCount;
            for (int c = 0; c < sheet.ColumnCount; c++)
            {
                DataGridViewColumn column = _grid.Columns[c];
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.HeaderText = SheetView.HeaderText(sheet.ColumnHeader, 0, c, c + 1);
                column.Width = (int)sheet.Columns[c].Width;
            }
            for (int r = 0; r < sheet.RowCount; r++)
            {
                _grid.Rows[r].HeaderCell.Value = SheetView.HeaderText(sheet.RowHeader, r, 0, r + 1);
                _grid.Rows[r].DefaultCellStyle.BackColor = sheet.Rows.Find(r)?.BackColor ?? System.Drawing.Color.Empty;
            }
            _grid.TopLeftHeaderCell.Value = sheet.SheetCorner.Cells.Get(0, 0).Text;
            _grid.RowHeadersWidth = (int)sheet.RowHeader.Columns.Get(0).Width;
            _grid.ColumnHeadersHeight = (int)sheet.ColumnHeader.Rows.Get(0).Height;
            _grid.Invalidate();
        }
    }

    public class SheetViewCollection : Collection<SheetView>
    {
        private readonly FpSpread _owner;

        internal SheetViewCollection(FpSpread owner) { _owner = owner; }

        public void AddRange(SheetView[] sheets)
        {
            foreach (SheetView sheet in sheets) { Add(sheet); }
        }

        protected override void InsertItem(int index, SheetView item)
        {
            base.InsertItem(index, item);
            _owner.Attach(item);
        }
    }
}
