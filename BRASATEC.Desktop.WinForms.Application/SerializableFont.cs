/*
 * Holds a font as plain settable values so the settings files can store it, and turns it back into
 * a Font.
 */
using System.Drawing;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>A font as the settings files store it; converts to and from <see cref="Font"/>.</summary>
    public class SerializableFont
    {
        public SerializableFont() { }

        public SerializableFont(Font font)
        {
            FontFamily = font.FontFamily.Name;
            Size = font.Size;
            Style = font.Style;
            Unit = font.Unit;
        }

        /// <summary>
        /// With no stored values, the font is regular 8-point Courier New.
        /// </summary>
        public string FontFamily { get; set; } = "Courier New";
        public float Size { get; set; } = 8F;
        public FontStyle Style { get; set; }
        public GraphicsUnit Unit { get; set; } = GraphicsUnit.Point;

        /// <summary>
        /// Each call makes a new Font, which the caller must dispose.
        /// </summary>
        public Font ToFont() => new Font(FontFamily, Size, Style, Unit);

        /// <summary>
        /// Null maps to null in both directions, so an unset font stays unset.
        /// </summary>
        public static implicit operator SerializableFont(Font font) => font == null ? null : new SerializableFont(font);

        public static implicit operator Font(SerializableFont font) => font?.ToFont();
    }
}
