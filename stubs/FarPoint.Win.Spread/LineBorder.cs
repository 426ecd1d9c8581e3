// Stands in for FarPoint Spread for WinForms (spreadsheet control), which no registry here serves.
using System.Drawing;

namespace FarPoint.Win
{
    /// <summary>A line along the chosen sides of a cell or column.</summary>
    public class LineBorder
    {
        public LineBorder(Color color, int thickness, bool left, bool top, bool right, bool bottom)
        {
            Color = color; Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public Color Color { get; }
        public bool Left { get; }
        public bool Top { get; }
        public bool Right { get; }
        public bool Bottom { get; }
    }
}
