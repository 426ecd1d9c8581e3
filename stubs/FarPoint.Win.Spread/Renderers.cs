// Stands in for FarPoint Spread for WinForms (spreadsheet control), which no registry here serves.
using System.Drawing;

namespace FarPoint.Win.Spread
{
    /// <summary>Draws the focus frame; the grid underneath draws its own.</summary>
    public class DefaultFocusIndicatorRenderer { }

    /// <summary>Draws a scroll bar; the grid underneath draws its own.</summary>
    public class DefaultScrollBarRenderer { }

    /// <summary>The buttons of a scroll bar, as a comma-separated list of names.</summary>
    public class FpScrollBarButtonCollection
    {
        public FpScrollBarButtonCollection(string buttons) { Names = buttons.Split(','); }
        public string[] Names { get; }
    }

    public class ScrollBarInfo
    {
        public FpScrollBarButtonCollection Buttons { get; set; }
        public string Name { get; set; }
        public DefaultScrollBarRenderer Renderer { get; set; }
        public int TabIndex { get; set; }
    }

    public class TitleInfo
    {
        public Color BackColor { get; set; }
    }

    /// <summary>A cell style: the note marker colour and the name of the style it derives from.</summary>
    public class StyleInfo
    {
        public Color NoteIndicatorColor { get; set; }
        public string Parent { get; set; }
    }
}
