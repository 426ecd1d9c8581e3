using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Interop.Analysis.Cluster.Engine.CoClusterEngine;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    /// <summary>
    /// Shows the engine's log and progress while clustering and writes the log when asked.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class EstimationProgressForm : Form, IClusterStatus
    {
        readonly TextBox textBoxLog = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
        readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Bottom, Maximum = 1000 };

        public EstimationProgressForm()
        {
            Controls.Add(textBoxLog);
            Controls.Add(progressBar);
            Text = "Clustering Log";
            Size = new Size(700, 500);
        }

        /// <summary>
        /// The caller never shows the form, so it shows itself here.
        /// </summary>
        public void Initialize(Font font)
        {
            textBoxLog.Font = font;
            Show();
        }

        /// <summary>
        /// The estimate runs on the UI thread, so the window is repainted at once.
        /// </summary>
        public void AddMessage(string text, double progress)
        {
            textBoxLog.AppendText(text.Replace("\n", Environment.NewLine));
            progressBar.Value = (int)(progress * progressBar.Maximum);
            Refresh();
        }

        public void SetFinalReport(string file)
        {
            File.WriteAllText(file, textBoxLog.Text);
        }
    }
}
