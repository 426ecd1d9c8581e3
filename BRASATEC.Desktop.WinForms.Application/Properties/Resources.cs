using System.Drawing;

namespace BRASATEC.Desktop.WinForms.Application.Properties
{
    /// <summary>The framework's images. No image files exist; each is a blank placeholder made in code.</summary>
    public static class Resources
    {
        /// <summary>The splash background: a blank 530x360 image in a dark blue the white splash texts show on.</summary>
        public static Bitmap splash_530x360
        {
            get
            {
                var image = new Bitmap(530, 360);
                using (var g = Graphics.FromImage(image))
                    g.Clear(Color.FromArgb(32, 48, 80));
                return image;
            }
        }
    }
}
