/*
 * Collects per-iteration value arrays and renders them as a line chart on a new bitmap.
 * AddIteration stores a copy under a lock. CreateGraph takes a snapshot under the same lock and
 * draws from it, so adding can go on while a bitmap is being drawn. The horizontal axis spans zero
 * to the larger of TotalIterations and the highest stored iteration. The vertical range covers the
 * data and always includes 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace BRASATEC.Analysis.HbReg.Engine
{
    /// <summary>
    /// Keeps the utilities of each graphed HB iteration and draws them as one line per variable,
    /// with the convergence point marked; AddIteration and CreateGraph may run on different threads.
    /// </summary>
    public class UtilityGraph
    {
        /// <summary>
        /// The iteration number and the values of each graphed point, in the order added; access is
        /// guarded by locking the list itself.
        /// </summary>
        private readonly List<KeyValuePair<int, double[]>> _points = new List<KeyValuePair<int, double[]>>();
        /// <summary>
        /// Line colors cycle, so the eleventh variable reuses the first color.
        /// </summary>
        private static readonly Color[] Colors = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Teal, Color.Brown, Color.Magenta, Color.Olive, Color.Navy };

        public string Title { get; set; } = string.Empty;
        public string HorizontalAxis { get; set; } = string.Empty;
        public string VerticalAxis { get; set; } = string.Empty;
        public int ConvergencePoint { get; set; }
        public int TotalIterations { get; set; }

        public void AddIteration(int iteration, double[] values)
        {
            // The copy keeps later changes to the caller's array out of the stored point.
            lock (_points)
                _points.Add(new KeyValuePair<int, double[]>(iteration, (double[])values.Clone()));
        }

        public Bitmap CreateGraph(Size size)
        {
            // At least 1 by 1 pixel, since a Bitmap cannot have zero size.
            var bmp = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1));
            KeyValuePair<int, double[]>[] points;
            lock (_points)
                points = _points.ToArray();

            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 8f))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // Margins of 55 left, 25 top, 15 right and 35 bottom leave room for the labels.
                var plot = new Rectangle(55, 25, bmp.Width - 70, bmp.Height - 60);
                // When the plot area is too small, the method returns the blank white bitmap.
                if (plot.Width < 10 || plot.Height < 10)
                    return bmp;

                var center = new StringFormat { Alignment = StringAlignment.Center };
                g.DrawString(Title, font, Brushes.Black, bmp.Width / 2f, 5, center);
                g.DrawString(HorizontalAxis, font, Brushes.Black, plot.Left + plot.Width / 2f, plot.Bottom + 18, center);
                // Rotates about a point at the left middle so the vertical axis label reads bottom
                // to top; the transform is reset before anything else is drawn.
                g.TranslateTransform(5, plot.Top + plot.Height / 2f);
                g.RotateTransform(-90);
                g.DrawString(VerticalAxis, font, Brushes.Black, 0, 0, center);
                g.ResetTransform();

                double xMax = Math.Max(TotalIterations, points.Length > 0 ? points.Max(p => p.Key) : 1);
                // Starting both bounds at 0 keeps 0 inside the range; NaN and infinite values are
                // left out.
                double yMin = 0, yMax = 0;
                foreach (var v in points.SelectMany(p => p.Value).Where(v => !double.IsNaN(v) && !double.IsInfinity(v)))
                {
                    yMin = Math.Min(yMin, v);
                    yMax = Math.Max(yMax, v);
                }
                // Flat data would divide by zero in Y; all-zero values give the range -1 to 1.
                if (yMax - yMin < 1e-9) { yMax += 1; yMin -= 1; }

                Func<double, float> X = x => plot.Left + (float)(x / xMax * plot.Width);
                Func<double, float> Y = y => plot.Bottom - (float)((y - yMin) / (yMax - yMin) * plot.Height);

                g.DrawRectangle(Pens.Black, plot);
                g.DrawLine(Pens.Gray, plot.Left, Y(0), plot.Right, Y(0));
                var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
                g.DrawString(yMax.ToString("G3"), font, Brushes.Black, plot.Left - 2, plot.Top, right);
                g.DrawString(yMin.ToString("G3"), font, Brushes.Black, plot.Left - 2, plot.Bottom, right);
                g.DrawString("0", font, Brushes.Black, plot.Left, plot.Bottom + 2, center);
                g.DrawString(xMax.ToString("0"), font, Brushes.Black, plot.Right, plot.Bottom + 2, center);

                if (ConvergencePoint > 0 && ConvergencePoint <= xMax)
                    using (var pen = new Pen(Color.DarkGray) { DashStyle = DashStyle.Dash })
                        g.DrawLine(pen, X(ConvergencePoint), plot.Top, X(ConvergencePoint), plot.Bottom);

                // The shortest array sets how many lines are drawn, so every index exists in each
                // point; DrawLines needs at least two points.
                int lines = points.Length > 0 ? points.Min(p => p.Value.Length) : 0;
                for (int j = 0; j < lines && points.Length > 1; j++)
                    using (var pen = new Pen(Colors[j % Colors.Length]))
                        g.DrawLines(pen, points.Select(p => new PointF(X(p.Key), Y(p.Value[j]))).ToArray());
            }
            return bmp;
        }
    }
}
