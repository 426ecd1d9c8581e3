using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>A panel whose header is a check box (the Text); it can be collapsed to the header.</summary>
public class CheckBoxPanel : Panel
{
    private readonly CheckBox _check = new() { AutoSize = true, Location = new Point(4, 1) };
    private bool _closed, _indented;
    private int _offset = 10, _openHeight;

    public CheckBoxPanel()
    {
        Padding = new Padding(0, GroupPanel.HeaderHeight, 0, 0);
        SetStyle(ControlStyles.ResizeRedraw, true);
        _check.CheckedChanged += (s, e) => CheckedChanged?.Invoke(this, e);
        Controls.Add(_check);
        PlaceCheck();
    }

    public event EventHandler CheckedChanged;

    /// <summary>Raised with the change in height when the panel opens or closes.</summary>
    public event HeightChangedHandler HeightChanged;

    public bool Checked { get => _check.Checked; set => _check.Checked = value; }

    public override string Text { get => _check.Text; set => _check.Text = value; }

    /// <summary>Shows the collapse glyph; clicking the header then opens or closes the panel.</summary>
    public bool ShowClose { get; set; } = true;

    /// <summary>Draws no caption bar (only the collapse glyph) and moves the check box right by <see cref="IndentedHeaderOffset"/>.</summary>
    public bool IndentedHeader { get => _indented; set { _indented = value; PlaceCheck(); } }

    public int IndentedHeaderOffset { get => _offset; set { _offset = value; PlaceCheck(); } }

    public bool Closed
    {
        get => _closed;
        set
        {
            if (_closed == value) { return; }
            _closed = value;
            int old = Height;
            if (value) { _openHeight = Height; Height = GroupPanel.HeaderHeight; }
            else { Height = _openHeight; }
            Invalidate();
            HeightChanged?.Invoke(this, Height - old);
        }
    }

    /// <summary>While closed the children keep their open layout below the header, so none of them covers it.</summary>
    public override Rectangle DisplayRectangle
    {
        get { var r = base.DisplayRectangle; if (_closed) { r.Height = _openHeight - Padding.Vertical; } return r; }
    }

    private void PlaceCheck()
    {
        _check.Left = _indented ? _offset : 4;
        _check.BackColor = _indented ? Color.Transparent : SystemColors.Control;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        GroupHeader.Draw(e.Graphics, Width, null, Font, ShowClose ? _closed : null, 0, !_indented);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        if (ShowClose && e.Y < GroupPanel.HeaderHeight) { Closed = !Closed; }
    }
}
