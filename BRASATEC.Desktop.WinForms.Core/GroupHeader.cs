using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>Draws the caption bar shared by <see cref="GroupPanel"/> and <see cref="CheckBoxPanel"/>.</summary>
internal static class GroupHeader
{
    /// <param name="closed">Null draws no collapse glyph.</param>
    /// <param name="caption">False draws no caption bar, only the text and the glyph.</param>
    internal static void Draw(Graphics g, int width, string text, Font font, bool? closed, int textLeft, bool caption = true)
    {
        var bar = new Rectangle(0, 0, width, GroupPanel.HeaderHeight - 2);
        if (caption)
        {
            g.FillRectangle(SystemBrushes.Control, bar);
            g.DrawLine(SystemPens.ControlDark, 0, bar.Bottom, width, bar.Bottom);
        }
        if (text != null)
        {
            using var bold = new Font(font, FontStyle.Bold);
            TextRenderer.DrawText(g, text, bold, new Rectangle(textLeft + 4, 0, width - 24, bar.Height),
                SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
        if (closed is bool c)
        {
            int x = width - 14, y = bar.Height / 2;
            Point[] glyph = c
                ? new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 3) }
                : new[] { new Point(x - 4, y + 2), new Point(x + 4, y + 2), new Point(x, y - 3) };
            g.FillPolygon(SystemBrushes.ControlText, glyph);
        }
    }
}
