using System;
using System.Globalization;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Data.Core;

/// <summary>
///  A size box and a grid of n rows: an optional leading column (e.g. means) and an n x n matrix. Used by the
///  prior covariance and alpha matrix views.
/// </summary>
internal class MatrixEditor : UserControl
{
    private readonly Label _sizeLabel = new() { AutoSize = true, Top = 6, Left = 3 };
    private readonly NumericUpDown _size = new() { Top = 3, Width = 70, Maximum = 1000 };
    private readonly DataGridView _grid = new() { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersWidth = 60 };
    private readonly string _leadColumn;
    private bool _loading;

    /// <param name="leadColumn">Header of the leading column, or null for none.</param>
    public MatrixEditor(string leadColumn)
    {
        _leadColumn = leadColumn;
        var top = new Panel { Dock = DockStyle.Top, Height = 28 };
        top.Controls.AddRange(new Control[] { _sizeLabel, _size });
        Controls.Add(_grid);
        Controls.Add(top);
        _sizeLabel.SizeChanged += (s, e) => _size.Left = _sizeLabel.Right + 6;
        _size.ValueChanged += (s, e) => { if (!_loading) { Fill(Lead, Matrix, (int)_size.Value); Changed?.Invoke(this, EventArgs.Empty); } };
        _grid.CellEndEdit += Grid_CellEndEdit;
    }

    /// <summary>Raised after the user changed the size or a cell.</summary>
    public event EventHandler Changed;

    public string SizeText { get => _sizeLabel.Text; set => _sizeLabel.Text = value; }

    /// <summary>A cell edit also sets its mirror cell.</summary>
    public bool IsSymmetric { get; set; }

    private int Offset => _leadColumn == null ? 0 : 1;

    /// <summary>The leading column, or null when there is none.</summary>
    public double[] Lead
    {
        get
        {
            if (_leadColumn == null) { return null; }
            var lead = new double[_grid.RowCount];
            for (int i = 0; i < lead.Length; i++) { lead[i] = Cell(i, 0); }
            return lead;
        }
    }

    public double[,] Matrix
    {
        get
        {
            int n = _grid.RowCount;
            var matrix = new double[n, n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++) { matrix[i, j] = Cell(i, j + Offset); }
            }
            return matrix;
        }
    }

    /// <summary>Shows the values in an n x n grid (n from the data unless given); cells beyond the data are 1 on the diagonal, else 0.</summary>
    public void Fill(double[] lead, double[,] matrix, int n = -1)
    {
        if (n < 0) { n = Math.Max(lead?.Length ?? 0, matrix?.GetLength(0) ?? 0); }
        _loading = true;
        _size.Value = n;
        _grid.Rows.Clear();
        _grid.Columns.Clear();
        if (_leadColumn != null) { _grid.Columns.Add("lead", _leadColumn); }
        for (int j = 0; j < n; j++) { _grid.Columns.Add("c" + j, (j + 1).ToString()); }
        for (int i = 0; i < n; i++)
        {
            var row = new object[n + Offset];
            if (_leadColumn != null) { row[0] = lead != null && i < lead.Length ? lead[i] : 0D; }
            for (int j = 0; j < n; j++)
            {
                bool inside = matrix != null && i < matrix.GetLength(0) && j < matrix.GetLength(1);
                row[j + Offset] = inside ? matrix[i, j] : (i == j ? 1D : 0D);
            }
            _grid.Rows[_grid.Rows.Add(row)].HeaderCell.Value = (i + 1).ToString();
        }
        _loading = false;
    }

    private double Cell(int row, int column) => Convert.ToDouble(_grid[column, row].Value, CultureInfo.CurrentCulture);

    private void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        var cell = _grid[e.ColumnIndex, e.RowIndex];
        if (!double.TryParse(Convert.ToString(cell.Value, CultureInfo.CurrentCulture), NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
        {
            value = 0;
        }
        cell.Value = value;
        int column = e.ColumnIndex - Offset;
        if (IsSymmetric && column >= 0) { _grid[e.RowIndex + Offset, column].Value = value; }
        Changed?.Invoke(this, EventArgs.Empty);
    }
}
