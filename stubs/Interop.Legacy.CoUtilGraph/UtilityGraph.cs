// Stands in for the utility graph window COM server (graph4.dll, CoUtilGraph): the graph window coclass.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Interop.Legacy.CoUtilGraph
{
    /// <summary>
    /// A window that plots the utilities of each iteration as lines (the shaded part is the burn-in),
    /// shows the statistics, the latest utilities and the progress messages, and reports a cancel
    /// (its button, or closing the window) to the caller's polls.
    /// </summary>
    public class UtilityGraph : Form, IUtilityGraph2, Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine.IUtilityGraph2
    {
        private static readonly Color[] Colors = { Color.Black, Color.Blue, Color.Green, Color.DarkCyan, Color.Red, Color.Magenta, Color.Orange, Color.Navy, Color.Olive, Color.Purple, Color.Gray };
        private readonly List<(int Iteration, double[] Values)> _points = new List<(int, double[])>();
        private readonly Label _stats = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly Panel _plot = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };
        private readonly TextBox _utilities = new TextBox { Dock = DockStyle.Right, Width = 120, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly TextBox _log = new TextBox { Dock = DockStyle.Bottom, Height = 80, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly ProgressBar _progress = new ProgressBar { Dock = DockStyle.Bottom, Height = 14 };
        private readonly Button _cancel = new Button { Dock = DockStyle.Bottom, Text = "Cancel" };
        private string _legend = "", _vertical = "";
        private int _convergence, _total;
        private IWin32Window _owner;
        private string _cancelMessage;
        private bool _canceled;

        public UtilityGraph()
        {
            Text = "Utility Graph";
            Size = new Size(640, 480);
            Controls.AddRange(new Control[] { _plot, _utilities, _stats, _log, _progress, _cancel });
            _plot.Paint += Plot;
            _cancel.Click += (s, e) => _canceled = _cancelMessage == null || MessageBox.Show(this, _cancelMessage, Text, MessageBoxButtons.YesNo) == DialogResult.Yes;
            FormClosing += (s, e) =>
            {
                _canceled = true;
                e.Cancel = e.CloseReason == CloseReason.UserClosing;
                Hide();
            };
        }

        public void SetParentWindow(int hWnd) => _owner = FromHandle(new IntPtr(hWnd))?.TopLevelControl;

        private void Open()
        {
            if (!Visible)
            {
                if (_owner != null)
                    Show(_owner);
                else
                    Show();
            }
            Application.DoEvents();
        }

        public void ShowGraph(string bstrTitle)
        {
            Text = bstrTitle;
            _points.Clear();
            _canceled = false;
            Open();
        }

        public void SetGraphLegendText(string bstrLegend, string bstrHorzAxis, string bstrVertAxis)
        {
            _legend = bstrLegend;
            _vertical = bstrVertAxis + " by " + bstrHorzAxis.ToLowerInvariant();
        }

        public void SetGraphXScale(int lXConvergence, int lTotalIters)
        {
            _convergence = lXConvergence;
            _total = lTotalIters;
        }

        public void SetGraphStatistics(string bstrStats) => _stats.Text = bstrStats;

        public void SetGraphUtilities(int lIteration, ref double[] psadGraphUtils, ref double[] psadDisplayUtils)
        {
            _points.Add((lIteration, (double[])psadGraphUtils.Clone()));
            _utilities.Text = string.Join(Environment.NewLine, psadDisplayUtils.Select(v => v.ToString("F4")));
            _plot.Invalidate();
        }

        private void Plot(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            var area = new Rectangle(30, 20, Math.Max(1, _plot.Width - 40), Math.Max(1, _plot.Height - 40));
            g.DrawString(_legend + " (" + _vertical + ")", Font, Brushes.Black, 30, 2);
            int total = Math.Max(1, Math.Max(_total, _points.Count > 0 ? _points.Last().Iteration : 1));
            g.FillRectangle(Brushes.Gainsboro, area.Left, area.Top, area.Width * Math.Min(_convergence, total) / total, area.Height);
            g.DrawRectangle(Pens.Black, area);
            if (_points.Count < 2)
                return;
            double min = _points.Min(p => p.Values.Min()), max = _points.Max(p => p.Values.Max()), range = Math.Max(max - min, 1e-9);
            PointF At(int iteration, double value) => new PointF(area.Left + area.Width * (float)iteration / total, area.Bottom - (float)((value - min) / range) * area.Height);
            for (int k = 0; k < _points[0].Values.Length; k++)
                using (var pen = new Pen(Colors[k % Colors.Length]))
                    g.DrawLines(pen, _points.Select(p => At(p.Iteration, p.Values[k])).ToArray());
            g.DrawString(max.ToString("F2"), Font, Brushes.Black, 0, area.Top);
            g.DrawString(min.ToString("F2"), Font, Brushes.Black, 0, area.Bottom - 12);
        }

        public void PumpGraph() => Application.DoEvents();

        public void PumpGraphUntilClose()
        {
            while (Visible)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public void HideGraph() => Hide();

        public void ShowProgress(string bstrTitle)
        {
            Text = bstrTitle;
            _progress.Value = 0;
            Open();
        }

        public void RestoreProgressWaitCursor() => Cursor = Cursors.WaitCursor;

        public void PumpProgress() => Application.DoEvents();

        public void AddProgressMessage(string bstrText, double dProgress)
        {
            _log.AppendText(bstrText.Replace("\n", Environment.NewLine) + Environment.NewLine);
            _progress.Value = (int)(Math.Max(0, Math.Min(1, dProgress)) * 100);
        }

        public void HideProgress()
        {
            Cursor = Cursors.Default;
            Hide();
        }

        public void DisplayStats(bool vbDisplayStats) => _stats.Visible = vbDisplayStats;

        public void DisplayGraph(bool vbDisplayGraph) => _plot.Visible = vbDisplayGraph;

        public void DisplayUtils(bool vbDisplayUtils) => _utilities.Visible = vbDisplayUtils;

        public void SetCancelMsg(string bstrMsg) => _cancelMessage = bstrMsg;

        public bool PumpGraphCheckIsCanceled()
        {
            Application.DoEvents();
            return _canceled;
        }
    }
}
