/*
 * Shows one row per dependent variable as a details list with a model label, a progress cell and a
 * status cell, and lets the user queue and cancel HB estimations from those rows. Each row is a
 * QueueListItem, which also serves as the progress sink (IHBProgress) and the report source.
 * Clicking the progress cell or using the context menu moves an Available row to Queued and raises
 * HBEstimationItemClicked with the variable index and the row itself. Initialize must be called
 * first, because it supplies the variable source used for building rows and for log labels. The
 * progress cell is owner-drawn, and hover state set in OnMouseMove drives the underlining in
 * OnDrawSubItem.
 */
namespace BRASATEC.Desktop.WinForms.HbReg.App {
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BRASATEC.Analysis.HbReg.Engine;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Shared.OperationResult;

[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class EstimationQueue : ListView {

    private ColumnHeader colModel;
    private ColumnHeader colProgress;
    private ColumnHeader colStatus;
    private ContextMenuStrip menuContext;
    private ToolStripMenuItem menuItemEstimateHB;
    private ToolStripMenuItem menuItemCancelAll;

    /// <summary>
    /// Column index of the progress cell; the status message lives in sub-item 2.
    /// </summary>
    private const int iProgressColumn = 1;
    /// <summary>
    /// Width of the Cancel label plus 2 pixels, measured while a numeric progress cell is drawn and
    /// read by the mouse handlers. While it is 0 the cancel region starts at the cell's right edge
    /// and so is effectively empty.
    /// </summary>
    private int iCancelTextWidth = 0;
    private event EstimationView.HBEstimationItemClickedHandler eventHB;

    /// <summary>
    /// A handler that is already in the invocation list is not added again, so subscribing the same
    /// delegate twice still gives a single call per queued row.
    /// </summary>
    public event EstimationView.HBEstimationItemClickedHandler HBEstimationItemClicked {
        add {
            if (eventHB == null || !eventHB.GetInvocationList().Contains(value)) {
                eventHB += value;
            }
        }
        remove {
            eventHB -= value;
        }
    }

    private IVariableInfo VariableInfo { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new View View {
        get {
            return base.View;
        }
        set {
            base.View = View.Details;
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new ListViewItemCollection Items {
        get {
            return base.Items;
        }
    }

    /// <summary>
    /// Counts both Queued and Estimating rows, so a row waiting its turn counts as running.
    /// </summary>
    public int NumEstimatingRuns {
        get {
            return base.Items.Cast<QueueListItem>()
                .Where(q => q.Status == EstimationStatus.Estimating || q.Status == EstimationStatus.Queued)
                .Count();
        }
    }

    /// <summary>
    /// One queue row that doubles as the progress callback target for its estimation run and as the
    /// report read back through GetReport.
    /// </summary>
    class QueueListItem : ListViewItem, IEstimationQueueReport, IEstimationQueueItem, IHBProgress {
        private EstimationStatus enumCurrentStatus;
        /// <summary>
        /// Created fresh in Start; the graph setters below dereference it, so they need Start to
        /// have run first.
        /// </summary>
        private UtilityGraph graph;
        private Bitmap bmpGraph;
        /// <summary>
        /// Set by every graph update so that GetHBGraph knows the cached bitmap is stale.
        /// </summary>
        private bool bGraphDirty;
        /// <summary>
        /// Starts true so that the first reader after construction also sees a reset.
        /// </summary>
        private bool bResetDisplay = true;

        /// <summary>
        /// The three cells are the label, "Estimate" in the progress column, and an empty status.
        /// </summary>
        public QueueListItem(string strLabel, int iVariable) : base(new string[] {
            strLabel,
            "Estimate",
            string.Empty
        }) {
            VariableIndex = iVariable;
            this.enumCurrentStatus = EstimationStatus.Available;
            this.Canceled = false;
            this.HBStatistics = "Please wait while the report is generated... ";
            this.HBUtilityLabels = null;
            this.HBUtilities = null;
        }

        public int VariableIndex { get; private set; }

        public string Model {
            get {
                return SubItems[0].Text;
            }
        }

        public EstimationStatus Status {
            get {
                return enumCurrentStatus;
            }
            set {
                enumCurrentStatus = value;
                // Cells are updated through Invoke so the change runs on the control's thread
                // whichever thread sets Status, and the item must already belong to a ListView.
                // Available resets only the progress cell, which leaves a failure or finish
                // message in the status cell. Entering Estimating keeps any earlier cancel
                // request.
                ListView.Invoke(new MethodInvoker(() => {
                    switch (enumCurrentStatus) {
                    case EstimationStatus.Available:
                        SubItems[iProgressColumn].Text = "Estimate";
                        break;
                    case EstimationStatus.Queued:
                        SubItems[iProgressColumn].Text = "Queued";
                        SubItems[2].Text = string.Empty;
                        break;
                    case EstimationStatus.Estimating:
                        SubItems[iProgressColumn].Text = "Estimating";
                        break;
                    default:
                        break;
                    }
                }));
                // Pumps pending messages so the list repaints and takes input while a long run
                // reports progress.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        public bool Canceled {
            get;
            set;
        }

        /// <summary>
        /// Read-once flag: the first read after construction or Start returns true and clears it,
        /// so later reads return false until the next Start.
        /// </summary>
        public bool ResetDisplay {
            get {
                bool bRet = bResetDisplay;
                bResetDisplay = false;
                return bRet;
            }
        }

        public string HBStatistics {
            get;
            private set;
        }

        public string[] HBUtilityLabels {
            get;
            private set;
        }

        public double[] HBUtilities {
            get;
            private set;
        }

        /// <summary>
        /// Returns null until Start has created a graph. Rendering happens again only when there is
        /// no cached bitmap, new data has arrived, or the requested size differs. For example, two
        /// calls at 400x300 with no new iteration return the same bitmap, while a call at 500x300
        /// renders a new one.
        /// </summary>
        public Bitmap GetHBGraph(Size size) {
            if (graph == null) {
                return null;
            }
            else {
                if (bmpGraph == null || bGraphDirty || size != bmpGraph.Size) {
                    bmpGraph = graph.CreateGraph(size);
                    bGraphDirty = false;
                }
                return bmpGraph;
            }
        }

        /// <summary>
        /// Sets Canceled so CheckForCancel reports true, then writes the failure text. Setting
        /// Status to Available afterwards resets only the progress cell, so "Failure: ..." stays
        /// visible in the status cell.
        /// </summary>
        void IHBProgress.Abort(string strReason) {
            ListView.Invoke(new MethodInvoker(() => {
                Canceled = true;
                SubItems[2].Text = "Failure: " + strReason;
                Status = EstimationStatus.Available;
                System.Windows.Forms.Application.DoEvents();
            }));
        }

        /// <summary>
        /// Clears the previous run's statistics, labels and utilities and replaces the graph, so
        /// reports and bitmaps never mix two runs.
        /// </summary>
        void IHBProgress.Start() {
            this.Status = EstimationStatus.Estimating;
            bResetDisplay = true;
            this.HBStatistics = "Please wait while the report is generated... ";
            this.HBUtilityLabels = null;
            this.HBUtilities = null;
            graph = new UtilityGraph();
        }

        void IHBProgress.SetGraphLegendText(string bstrLegend, string bstrHorzAxis, string bstrVertAxis) {
            graph.Title = bstrLegend;
            graph.HorizontalAxis = bstrHorzAxis;
            graph.VerticalAxis = bstrVertAxis;
            bGraphDirty = true;
        }

        void IHBProgress.SetGraphXScale(int lXConvergence, int lTotalIters) {
            graph.ConvergencePoint = lXConvergence;
            graph.TotalIterations = lTotalIters;
            bGraphDirty = true;
        }

        void IHBProgress.SetGraphingSkipFactor(int lSkipFactor) {
            // Not needed.
        }

        void IHBProgress.SetGraphStatistics(string bstrStats) {
            this.HBStatistics = bstrStats;
        }

        void IHBProgress.SetVariableLabels(string[] astrLabels) {
            this.HBUtilityLabels = astrLabels;
        }

        /// <summary>
        /// The first call clones the display utilities. Later calls copy into that same array, so
        /// their length must not exceed the first array's length or CopyTo throws. Graph utilities
        /// are appended as a new iteration each time.
        /// </summary>
        void IHBProgress.SetGraphUtilities(int lIteration, double[] psadGraphUtils, double[] psadDisplayUtils) {
            if (this.HBUtilities == null) {
                this.HBUtilities = (double[])psadDisplayUtils.Clone();
            }
            else {
                psadDisplayUtils.CopyTo(this.HBUtilities, 0);
            }
            graph.AddIteration(lIteration, psadGraphUtils);
            bGraphDirty = true;
        }

        /// <summary>
        /// dProgress is a fraction that becomes a whole percentage, e.g. 0.375 gives
        /// Convert.ToInt32(37.5) = 38. It is this numeric text that makes OnDrawSubItem draw a bar
        /// rather than a label.
        /// </summary>
        void IHBProgress.SetStatusMessage(string bstrMsg, double dProgress) {
            ListView.Invoke(new MethodInvoker(() => {
                SubItems[iProgressColumn].Text = Convert.ToInt32(dProgress * 100).ToString();
                SubItems[2].Text = bstrMsg;
                System.Windows.Forms.Application.DoEvents();
            }));
        }

        bool IHBProgress.CheckForCancel() {
            return Canceled;
        }

        /// <summary>
        /// Failed outcomes leave the status cell untouched, so any message written earlier (for
        /// example by Abort) remains. Every outcome then returns the row to Available so it can be
        /// estimated again.
        /// </summary>
        void IHBProgress.Finished(OperationResultStatus result) {
            ListView.Invoke(new MethodInvoker(() => {
                switch (result) {
                    case OperationResultStatus.Succeeded:
                        SubItems[2].Text = string.Format("Finished at {0}", DateTime.Now.ToShortTimeString());
                        break;
                    case OperationResultStatus.Canceled:
                        SubItems[2].Text = "Canceled";
                        break;
					case OperationResultStatus.Failed:
					case OperationResultStatus.FailedWithException:
                        break;
                }
                Status = EstimationStatus.Available;
                System.Windows.Forms.Application.DoEvents();
            }));
        }

    }

    public EstimationQueue() {
        // Sets the base property directly, since the View property above ignores its argument.
        base.View = System.Windows.Forms.View.Details;
        // Owner drawing is needed for the progress bar; the header and the other columns fall back
        // to default drawing.
        OwnerDraw = true;
        DoubleBuffered = true;
        HideSelection = false;
        FullRowSelect = true;

        colModel = new ColumnHeader();
        colModel.Text = "Model";
        colModel.Width = 200;

        colProgress = new ColumnHeader();
        colProgress.Text = "Progress";
        colProgress.Width = 150;

        colStatus = new ColumnHeader();
        colStatus.Text = "Status";
        // A width of -2 makes the Status column fill the remaining width; OnResize reapplies this.
        colStatus.Width = -2;

        Columns.AddRange(new ColumnHeader[] {
            colModel,
            colProgress,
            colStatus
        });

        menuContext = new ContextMenuStrip();
        menuItemEstimateHB = new ToolStripMenuItem();
        menuItemCancelAll = new ToolStripMenuItem();
        menuContext.Items.AddRange(new ToolStripItem[] {
            menuItemEstimateHB,
            menuItemCancelAll,
        });
        menuContext.Name = "menuContext";
        menuContext.Size = new System.Drawing.Size(165, 92);
        menuItemEstimateHB.Name = "menuItemEstimateHB";
        menuItemEstimateHB.Size = new System.Drawing.Size(164, 22);
        menuItemEstimateHB.Text = "Estimate all HB";
        // Only Available rows are queued, and only when a handler is attached. Canceled is cleared
        // first so that a cancel request from an earlier run does not stop the new one.
        menuItemEstimateHB.Click += (o, e) => {
            for (int i = 0; i < Items.Count; i++) {
                QueueListItem q = (QueueListItem)Items[i];
                if (q.Status == EstimationStatus.Available && eventHB != null) {
                    q.Canceled = false;
                    q.Status = EstimationStatus.Queued;
                    eventHB(q.VariableIndex, q);
                    EventLogger.WriteEntry(string.Format("The model for {0} has been added to the queue.", VariableInfo.GetVariableLabel(q.VariableIndex)));
                }
            }
        };
        menuItemCancelAll.Name = "menuItemCancelAll";
        menuItemCancelAll.Size = new System.Drawing.Size(164, 22);
        menuItemCancelAll.Text = "Cancel all";
        // Only the flag is set here; rows stay Queued or Estimating, and each run sees the request
        // through CheckForCancel.
        menuItemCancelAll.Click += (o, e) => {
            for (int i = 0; i < Items.Count; i++) {
                QueueListItem q = (QueueListItem)Items[i];
                if (q.Status != EstimationStatus.Available) {
                    q.Canceled = true;
                    EventLogger.WriteEntry(string.Format("The model for {0} has been canceled.", VariableInfo.GetVariableLabel(q.VariableIndex)));
                }
            }
        };
        ContextMenuStrip = menuContext;
    }

    /// <summary>
    /// Subscribes to type and label changes before building rows, so later edits to the variables
    /// rebuild the list.
    /// </summary>
    public void Initialize(IVariableInfo varinfo) {
        VariableInfo = varinfo;
        VariableInfo.VariableTypeChanged += VariableTypeChanged;
        VariableInfo.VariableLabelChanged += VariableChanged;
        PopulateModels();
    }

    /// <summary>
    /// Rows exist only for Dependent variables, so a row index and its variable index can differ.
    /// For example, if only variables 1 and 3 are Dependent, rows 0 and 1 carry VariableIndex 1 and
    /// 3.
    /// </summary>
    private void PopulateModels() {
        Items.Clear();
        for (int iVar = 0; iVar < VariableInfo.VariableCount; iVar++) {
            if (VariableInfo.GetVariableType(iVar) == HbRegVariableType.Dependent) {
                string strLabel = VariableInfo.GetVariableLabel(iVar);
                Items.Add(new QueueListItem(strLabel, iVar));
            }
        }
    }

    /// <summary>
    /// While any row is Queued or Estimating the change is refused with an exception. Otherwise
    /// every row, along with its report and graph, is discarded and rebuilt.
    /// </summary>
    private void VariableTypeChanged(int iVariable, HbRegVariableType enumType) {
        if (Items.Cast<QueueListItem>().Where(q => q.Status == EstimationStatus.Estimating ||
            q.Status == EstimationStatus.Queued).Count() > 0) {
            throw new Exception("Variable types cannot change during estimation.");
        }
        else {
            PopulateModels();
        }
    }

    /// <summary>
    /// Label changes follow the same rule as type changes: refused mid-estimation, otherwise the
    /// list is fully rebuilt.
    /// </summary>
    private void VariableChanged(object sender, EventArgs e) {
        if (Items.Cast<QueueListItem>().Where(q => q.Status == EstimationStatus.Estimating ||
            q.Status == EstimationStatus.Queued).Count() > 0) {
            throw new Exception("Variables cannot change during estimation.");
        }
        else {
            PopulateModels();
        }
    }

    /// <summary>
    /// idx is a row index, not a variable index (see PopulateModels).
    /// </summary>
    public IEstimationQueueReport GetReport(int idx) {
        return (QueueListItem)Items[idx];
    }

    protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e) {
        e.DrawDefault = true;
    }

    /// <summary>
    /// Only the progress column is custom-drawn. Selection shading follows only the first selected
    /// index, with different colours depending on whether the control has focus.
    /// </summary>
    protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e) {
        if (e.ColumnIndex != iProgressColumn) {
            e.DrawDefault = true;
            return;
        }

        bool bSelected = SelectedIndices.Count > 0 && SelectedIndices[0] == e.ItemIndex;
        Brush brushFg = Brushes.Blue;

        if (bSelected) {
            if (Focused) {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                brushFg = SystemBrushes.HighlightText;
            }
            else {
                e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
                brushFg = SystemBrushes.ControlText;
            }
        }
        else {
            e.DrawBackground();
        }

        int iValue = 0;
        // Numeric text (a percentage from SetStatusMessage) is drawn as a bar with a Cancel label;
        // any other text, such as "Estimate", "Queued" or "Estimating", is drawn as blue
        // link-style text.
        if (int.TryParse(e.SubItem.Text, out iValue)) {
            SizeF size = e.Graphics.MeasureString("Cancel", Font);
            // Re-measured on every numeric draw so that the mouse handlers test against the width
            // actually drawn.
            iCancelTextWidth = (int)size.Width + 2;

            Rectangle rectMain = e.Bounds;
            rectMain.Width -= iCancelTextWidth;
            Rectangle rectInner = rectMain;
            rectInner.Inflate(-2, -2);
            // The fill is proportional to the percentage, e.g. 38 on a 100-pixel inner width gives
            // 38 pixels.
            rectInner.Width = Convert.ToInt32(iValue / 100.0 * rectInner.Width);

            if (System.Windows.Forms.ProgressBarRenderer.IsSupported) {
                System.Windows.Forms.ProgressBarRenderer.DrawHorizontalBar(e.Graphics, rectMain);
                ProgressBarRenderer.DrawHorizontalChunks(e.Graphics, rectInner);
            }
            else {
                rectMain.Height--;
                e.Graphics.DrawRectangle(bSelected ? SystemPens.HighlightText : SystemPens.WindowFrame, rectMain);
                e.Graphics.FillRectangle(bSelected ? SystemBrushes.HighlightText : SystemBrushes.Highlight, rectInner);
            }

            // The Cancel label occupies the strip that was taken off the right of the bar.
            Rectangle rectCancel = new Rectangle(rectMain.Right + 1, rectMain.Top, e.Bounds.Width - rectMain.Width, rectMain.Height);
            StringFormat style = new StringFormat();
            style.Alignment = StringAlignment.Center;
            style.LineAlignment = StringAlignment.Center;
            // Underlined only while the mouse is over this row's progress cell.
            if (e.ItemIndex == iHoverRow && iHoverCol == iProgressColumn) {
                e.Graphics.DrawString("Cancel", new Font(Font, FontStyle.Underline), brushFg, rectCancel, style);
            }
            else {
                e.Graphics.DrawString("Cancel", Font, brushFg, rectCancel, style);
            }
        }
        else {
            StringFormat style = new StringFormat();
            style.LineAlignment = StringAlignment.Center;
            if (e.ItemIndex == iHoverRow && iHoverCol == iProgressColumn) {
                e.Graphics.DrawString(e.SubItem.Text, new Font(Font, FontStyle.Underline), brushFg, e.Bounds, style);
            }
            else {
                e.Graphics.DrawString(e.SubItem.Text, Font, brushFg, e.Bounds, style);
            }
        }
    }

    protected override void OnResize(EventArgs e) {
        base.OnResize(e);
        // Keeps the last column filling the width after every resize.
        Columns[Columns.Count - 1].Width = -2;
    }

    /// <summary>
    /// Hover position written by OnMouseMove and read during drawing; -1 means none.
    /// </summary>
    private int iHoverRow = -1;
    private int iHoverCol = -1;

    /// <summary>
    /// The whole control is invalidated on every move over a row so that the underline follows the
    /// mouse. The hand cursor shows over a progress cell unless the row is Estimating, in which
    /// case it shows only over the Cancel strip.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e) {
        base.OnMouseMove(e);

        ListViewHitTestInfo hit = HitTest(e.Location);
        if (hit != null && hit.Item != null) {
            iHoverRow = hit.Item.Index;
            Invalidate();
        }

        Cursor = Cursors.Default;
        iHoverCol = -1;
        if (hit.SubItem != null && hit.Item.SubItems[iProgressColumn] == hit.SubItem) {
            iHoverCol = iProgressColumn;
            if (((QueueListItem)Items[iHoverRow]).Status != EstimationStatus.Estimating || e.X >= hit.SubItem.Bounds.Right - iCancelTextWidth) {
                Cursor = Cursors.Hand;
            }
        }
    }

    /// <summary>
    /// Only left clicks inside a progress cell act. The clicked row is selected, then handled by
    /// its status.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e) {
        base.OnMouseDown(e);

        if (e.Button != MouseButtons.Left) {
            return;
        }

        ListViewHitTestInfo info = HitTest(e.Location);
        if (info.SubItem != null && info.Item.SubItems[iProgressColumn] == info.SubItem) {
            // The row comes from this click's hit test.
            int i = info.Item.Index;
            Items[i].Selected = true;
            QueueListItem q = (QueueListItem)Items[i];

            switch (q.Status) {
                case EstimationStatus.Queued:
                    // Do nothing.
                    break;
                // Queues the row the same way as "Estimate all HB", including clearing any earlier
                // cancel request.
                case EstimationStatus.Available:
                    if (eventHB != null) {
                        q.Canceled = false;
                        q.Status = EstimationStatus.Queued;
                        eventHB(q.VariableIndex, q);
                    }
                    EventLogger.WriteEntry(string.Format("The model for {0} has been added to the queue.", VariableInfo.GetVariableLabel(q.VariableIndex)));
                    break;
                case EstimationStatus.Estimating:
                    // Allow it to be clicked if the click is within the cancellation region.
                    if (e.X >= info.SubItem.Bounds.Right - iCancelTextWidth) {
                        q.Canceled = true;
                        EventLogger.WriteEntry(string.Format("The model for {0} has been canceled.", VariableInfo.GetVariableLabel(q.VariableIndex)));
                    }
                    break;
                // Any status other than Queued, Available or Estimating throws.
                default:
                    throw new Exception("Unknown status");
            }
        }
    }

}

}
