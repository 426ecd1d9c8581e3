/*
 * Shows the estimation queue at the top and, below it, a report for the selected queue row: a
 * graph image, statistics text and a list of utility averages. RefreshReport asks the queue for a
 * new report when the selection changes, when the graph is resized and on each 500 ms timer tick,
 * so a running estimation keeps the panes current. A selection change empties the panes first.
 * Timer and resize refreshes keep what is shown unless the report sets ResetDisplay.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BRASATEC.Analysis.HbReg.Engine;
using BRASATEC.Desktop.Data.HbReg.Core;

namespace BRASATEC.Desktop.WinForms.HbReg.App
{
	/// <summary>
	/// The estimation tab: the queue of models with, below it, the graph, statistics and current
	/// utilities of the selected run, refreshed while it estimates.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class EstimationView : UserControl
	{
		/// <summary>
		/// Signature of the queue's item-click event, which HBEstimationItemClicked passes through
		/// unchanged.
		/// </summary>
		public delegate void HBEstimationItemClickedHandler(int iVariable, IHBProgress progress);

		readonly EstimationQueue queue = new EstimationQueue { Dock = DockStyle.Fill };
		readonly PictureBox pictureGraph = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.White, SizeMode = PictureBoxSizeMode.Normal };
		readonly TextBox textStatistics = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, BackColor = SystemColors.Window };
		readonly ListView listUtilities = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
		readonly Timer timerRefresh = new Timer { Interval = 500 };

		public EstimationView()
		{
			listUtilities.Columns.Add("Variable", 160);
			listUtilities.Columns.Add("Average", 90, HorizontalAlignment.Right);
			Size = new Size(1000, 680);
			var splitMain = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, FixedPanel = FixedPanel.Panel1 };
			// Panel2, holding the statistics and utilities, is the fixed panel, so when the view
			// is resized only the graph pane changes size.
			var splitReport = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel2 };
			var splitNumbers = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, FixedPanel = FixedPanel.Panel1 };
			Controls.Add(splitMain);
			splitMain.Panel1.Controls.Add(queue);
			splitMain.Panel2.Controls.Add(splitReport);
			splitReport.Panel1.Controls.Add(pictureGraph);
			splitReport.Panel2.Controls.Add(splitNumbers);
			splitNumbers.Panel1.Controls.Add(textStatistics);
			splitNumbers.Panel2.Controls.Add(listUtilities);
			splitMain.SplitterDistance = 160;
			splitReport.SplitterDistance = splitReport.Width - 330;
			splitNumbers.SplitterDistance = 110;
			queue.SelectedIndexChanged += (s, e) => RefreshReport(true);
			pictureGraph.Resize += (s, e) => RefreshReport(false);
			timerRefresh.Tick += (s, e) => RefreshReport(false);
			timerRefresh.Start();
		}

		/// <summary>
		/// Handlers are attached to the queue itself, so the queue raises the event directly.
		/// </summary>
		public event HBEstimationItemClickedHandler HBEstimationItemClicked
		{
			add { queue.HBEstimationItemClicked += value; }
			remove { queue.HBEstimationItemClicked -= value; }
		}

		public int NumEstimatingRuns
		{
			get { return queue.NumEstimatingRuns; }
		}

		public void Initialize(IVariableInfo varinfo)
		{
			queue.Initialize(varinfo);
			// Selects the first row when there is one, so a report shows right away.
			if (queue.Items.Count > 0)
				queue.Items[0].Selected = true;
			RefreshReport(true);
		}

		/// <summary>Shows the selected row's report; clear empties the panes first.</summary>
		private void RefreshReport(bool clear)
		{
			// While the view is hidden no report is fetched, so timer ticks do no work on a tab
			// that is not shown.
			if (!Visible || queue.SelectedIndices.Count == 0)
			{
				if (clear) Clear();
				return;
			}
			IEstimationQueueReport report = queue.GetReport(queue.SelectedIndices[0]);
			if (report.ResetDisplay || clear)
				Clear();

			// The text is reassigned only when it differs, so it is not redrawn on ticks that
			// bring no new statistics.
			if (textStatistics.Text != report.HBStatistics)
				textStatistics.Text = report.HBStatistics;
			// A new graph image is requested at the picture box's current client size on every
			// refresh.
			pictureGraph.Image = report.GetHBGraph(pictureGraph.ClientSize);

			string[] labels = report.HBUtilityLabels;
			double[] values = report.HBUtilities;
			if (labels == null || values == null)
				return;
			// Only rows that have both a label and a value are shown, e.g. 5 labels and 4 values
			// give 4 rows.
			int count = Math.Min(labels.Length, values.Length);
			// Rows are rebuilt only when the count changes; otherwise only the average column is
			// rewritten, with four decimals in the current culture.
			if (listUtilities.Items.Count != count)
			{
				listUtilities.Items.Clear();
				for (int i = 0; i < count; i++)
					listUtilities.Items.Add(new ListViewItem(new[] { labels[i], string.Empty }));
			}
			for (int i = 0; i < count; i++)
				listUtilities.Items[i].SubItems[1].Text = values[i].ToString("F4", CultureInfo.CurrentCulture);
		}

		private void Clear()
		{
			textStatistics.Clear();
			pictureGraph.Image = null;
			listUtilities.Items.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			// The timer is disposed with the control so its ticks stop.
			if (disposing)
				timerRefresh.Dispose();
			base.Dispose(disposing);
		}
	}
}
