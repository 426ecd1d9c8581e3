using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>A panel with a caption bar (the Text) that can be collapsed to the bar.</summary>
public class GroupPanel : Panel
{
    internal const int HeaderHeight = 20;
    private bool _closed;
    private int _openHeight;

    public GroupPanel()
    {
        Padding = new Padding(0, HeaderHeight, 0, 0);
        SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
    }

    /// <summary>Shows the collapse glyph; clicking the caption bar then opens or closes the panel.</summary>
    public bool ShowClose { get; set; } = true;

    /// <summary>Whether the panel is collapsed to its caption bar.</summary>
    public bool Closed
    {
        get => _closed;
        set
        {
            if (_closed == value) { return; }
            _closed = value;
            if (value) { _openHeight = Height; Height = HeaderHeight; }
            else { Height = _openHeight; foreach (Control c in Controls) { Height = System.Math.Max(Height, c.Bottom); } }
            Invalidate();
        }
    }

    /// <summary>While closed the children keep their open layout below the caption bar, so none of them covers it.</summary>
    public override Rectangle DisplayRectangle
    {
        get { var r = base.DisplayRectangle; if (_closed) { r.Height = _openHeight - Padding.Vertical; } return r; }
    }

    public override string Text { get => base.Text; set { base.Text = value; Invalidate(); } }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        GroupHeader.Draw(e.Graphics, Width, Text, Font, ShowClose ? _closed : null, 0);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        if (ShowClose && e.Y < HeaderHeight) { Closed = !Closed; }
    }
}
