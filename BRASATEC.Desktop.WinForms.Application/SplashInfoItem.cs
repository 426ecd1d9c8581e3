using System.Drawing;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>One text drawn on the splash screen at <see cref="Location"/>; centred on it unless <see cref="StringFormat"/> says otherwise.</summary>
    public class SplashInfoItem
    {
        public string Text { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.White;
        public Point Location { get; set; }
        public StringFormat StringFormat { get; set; }
    }
}
