/*
 * Draws the program's texts onto a copy of the splash background and shows it as a borderless,
 * topmost window centred on screen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>The start-up screen: the splash background with the program's texts drawn on it.</summary>
    internal class SplashForm : Form
    {
        public SplashForm(Image background, SplashInfoItem[] items)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            // Drawing on a copy leaves the caller's image untouched. With no background, a blank
            // 530x360 bitmap is used.
            var image = new Bitmap(background ?? new Bitmap(530, 360));
            using (var g = Graphics.FromImage(image))
                foreach (var item in items ?? new SplashInfoItem[0])
                    using (var brush = new SolidBrush(item.ForeColor))
                    {
                        // Each text is centred horizontally on its Location unless it has its own
                        // format, and uses the form's font unless it sets one.
                        var format = item.StringFormat ?? new StringFormat { Alignment = StringAlignment.Center };
                        g.DrawString(item.Text, item.Font ?? Font, brush, item.Location, format);
                    }
            BackgroundImage = image;
            // The window takes the image's size.
            ClientSize = image.Size;
        }
    }
}
