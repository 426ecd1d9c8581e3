/*
 * Shows a read-only spreadsheet preview of each respondent's design matrix, with one row per task,
 * one column per model variable and a final response column. Initialize reads the license limit,
 * lays out the columns and group borders, opens a Build over the data and filters, skips
 * respondents that do not qualify, and shows the first one. Respondents fetched so far are cached
 * in two dictionaries keyed by a zero-based position. Previous replays cached entries, while Next
 * either replays a cached entry or pulls the next qualifying respondent from Build, within the
 * license limit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

using BRASATEC.Extensions.Core;

using BRASATEC.Analysis.Build.HbReg;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.HbReg.Project;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;

using BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.Desktop.WinForms.HbReg.Project
{
    [ExcludeFromCodeCoverage]
    public class BuildPreviewForm : Form
    {
        // Project data matrix
        private BRASATEC.Desktop.Data.HbReg.Core.IData    Data;
        private BRASATEC.Desktop.Data.HbReg.Core.IVariableInfo    VariableInfo;

        // Current XMatrix
        private BRASATEC.Desktop.Data.HbReg.Project.IModel        Model;

        // "Build" object
        private Build Build;
        
        /// <summary>
        /// Keyed by the same positions as dicRespData (0 is the first qualifying respondent), and
        /// both are written together, so a position present in one is present in the other.
        /// </summary>
        private Dictionary<int, string>    dicRespIDs = new Dictionary<int, string>();
        private Dictionary<int, double[][]>    dicRespData = new Dictionary<int, double[][]>();

        // Index of the respondent which is currently shown in the preview window
        private int iRespondentIdx;

        // Number of respondents licensed
        private int iNumLicensedRespondents;

        // Designer components
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerUpdate;
        private ToolStrip toolStrip1;
        private ToolStripLabel tslRespondent;
        private ToolStripButton tsbtPrevious;
        private ToolStripButton tsbtNext;
        private FpSpread gridData;
        private SheetView sheetData;

        /// <summary>
        /// The corner label marks the row header column, which LoadData fills with 1-based task
        /// numbers.
        /// </summary>
        public BuildPreviewForm()
        {
            InitializeComponent();

            // Set backcolor of spread control
            this.sheetData.GrayAreaBackColor = System.Drawing.SystemColors.AppWorkspace;

            // Set corner title
            sheetData.SheetCorner.Cells[0, 0].Text = "Task";
        }

        /// <summary>
        /// Returns true once the first qualifying respondent is shown. On any exception it shows
        /// the message, sets the "No respondent selected" label, disables both buttons and returns
        /// false; columns already configured stay as they are.
        /// </summary>
        public bool Initialize(ILicenseManager licenseManager, IModel model, IData datainfo, IVariableInfo varinfo, BRASATEC.Desktop.Legacy.Demographics.IDemographicData demoinfo, ITaskListInfo taskfilter, IRespondentFilterInfo respfilters)
        {
            // Name: Initialize
            // Return: boolean value (completed successfully) 
            // Params:  licenseManager - provides number of licensed respondents
            //          model - provides the variables to be estimated
            //          datainfo - number and location of tasks
            //          varinfo - manner in which the variables are represented
            //          demoinfo - demographic information
            //          taskfilter - a list of valid tasks for the analysis
            //          respfilters - simple expression filters for respondents
            // Purpose: Load data in one-row per task layout when form is opened

            Data = datainfo;
            VariableInfo = varinfo;
            Model = model;

            try
            {
                // Determine number of respondents licensed
                int iTempRespondents = licenseManager.GetLicenseLimit(
                    (ProductCode)Utilities.ProductCode.NativeToRespSize,
                    LicenseComponent.Respondents);

                // tsbtNext_Click compares this limit with the number of cached respondents before
                // fetching another one.
                this.iNumLicensedRespondents = iTempRespondents;

                // Number data-type
                NumberCellType ctNumber = new NumberCellType();
                ctNumber.DecimalPlaces = 3;
                ctNumber.FixedPoint = false;

                // Set names and types of columns (and widths)
                string[] astrLabels = Build.CreateVariableLabelList(VariableInfo, Model);

                // Intialize columns
                this.sheetData.ColumnCount = astrLabels.Length + 1;
                // The column count is the label count plus one, because the last column holds the
                // response.
                for (int i = 0; i < astrLabels.Length; i++)
                {
                    this.sheetData.Columns[i].CellType = ctNumber;
                    this.sheetData.ColumnHeader.Cells.Get(0, i).Value = astrLabels[i];
                    // The width is clamped to 100..150, so a preferred width of 80 becomes 100 and
                    // one of 210 becomes 150.
                    this.sheetData.Columns[i].Width = Math.Max(Math.Min(this.sheetData.Columns[i].GetPreferredWidth(), 150f), 100f);
                }

                // Add response column
                this.sheetData.Columns[astrLabels.Length].CellType = ctNumber;
                this.sheetData.ColumnHeader.Cells.Get(0, astrLabels.Length).Value = "Response";
                this.sheetData.Columns[astrLabels.Length].Width = Math.Max(Math.Min(this.sheetData.Columns[astrLabels.Length].GetPreferredWidth(), 150f), 100f);

                // Styles for columns which use variable blocks
                LineBorder bdDot = new LineBorder(Color.Black, 1, false, false, true, false);
                // Each border is one pixel and black; the boolean flags choose which sides of the
                // column are drawn.
                LineBorder bdDash = new LineBorder(Color.Black, 1, true, false, false, false);
                LineBorder bdSolid = new LineBorder(Color.Black, 1, true, false, true, false);

                int iColIdx = 0;
                // Group widths are walked in column order, so iColIdx ends each step just past the
                // group's last column.
                int[] aiGroupList = Build.CreateVariableGroupList(VariableInfo, Model);

                foreach (int iGroupWidth in aiGroupList)
                {
                    iColIdx += iGroupWidth;

                    // With groups [3, 1], the first step sets column 2 to bdDot and column 3 to
                    // bdDash. The second step then overwrites column 3 with bdSolid and sets
                    // column 4 to bdDash.
                    if (iGroupWidth > 1)
                    {
                        this.sheetData.Columns[iColIdx - 1].Border = bdDot;
                    } else {
                        this.sheetData.Columns[iColIdx - 1].Border = bdSolid;
                    }

                    this.sheetData.Columns[iColIdx].Border = bdDash;
                }

                // Open the data file
                Build = Build.Open(this.Data, demoinfo, taskfilter, respfilters, null, VariableInfo, Model);

                // Turning a null Build into an exception routes it to the catch block, which
                // reports it and disables navigation.
                if (Build == null)
                {
                    throw new Exception("The data file could not be opened.");
                }

                // Load first respondent
                BuildRespondentResult respinfo = this.Build.GetNextRespondent();
                // NOTQUALIFIED respondents are skipped. Any other status that is not OK means no
                // respondent was found, which the next check reports.
                while (respinfo.Status == BuildRespondentResultStatus.NOTQUALIFIED)
                {
                    respinfo = this.Build.GetNextRespondent();
                }

                if (respinfo.Status != BuildRespondentResultStatus.OK)
                {
                    throw new Exception("The data file did not contain any respondents.");
                }

                // GetRespondentDesign throws when the respondent has no tasks, and that exception
                // also ends up in the catch block.
                double[][] daRespData = GetRespondentDesign(respinfo.Respondent);

                // Position 0 matches the default value of iRespondentIdx, so the first Next click
                // targets position 1.
                this.dicRespIDs[0] = respinfo.Respondent.ID;
                this.dicRespData[0] = daRespData;

                // Previous stays disabled at position 0, which keeps the index from going
                // negative.
                this.tsbtPrevious.Enabled = false;
                this.tsbtNext.Enabled = true;

                LoadData(respinfo.Respondent.ID, daRespData);

                return true;
            }
            catch (Exception loadEx)
            {
                MessageBox.Show(loadEx.Message, "Build Preview" ,MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                this.tslRespondent.Text = "No respondent selected";

                this.tsbtPrevious.Enabled = false;
                this.tsbtNext.Enabled = false;
                return false;
            }
        }

        /// <summary>
        /// With a non-empty matrix, the grid is resized to its row count and filled cell by cell.
        /// With a null or empty matrix, the label notes that no data qualified and all rows are
        /// removed.
        /// </summary>
        private void LoadData(string strRespID, double[][] aadData)
        {
            // Name: LoadData
            // Return: void
            // Params: strRespID - ID of the respondent data being loaded
            //         aadData - matrix of respondent's design matrix data
            // Purpose: Load respondent table with raw data

            if (aadData != null && aadData.RowCount() > 0)
            {
                this.tslRespondent.Text = string.Format("Respondent: {0}", strRespID);

                // Set size of spread grid
                sheetData.RowCount = aadData.RowCount();

                // Input data in table
                for (int i = 0; i < this.sheetData.RowCount; i++)
                {
                    // Only odd indices are tinted, so every second visible row (2, 4, ...) is
                    // shaded.
                    if (i % 2 == 1)
                    {
                        this.sheetData.Rows[i].BackColor = Color.Azure;
                    }

                    this.sheetData.RowHeader.Cells.Get(i, 0).Value = string.Format("{0}", i + 1);

                    for (int j = 0; j < aadData.ColumnCount(); j++)
                    {
                        this.sheetData.Cells[i, j].Value = aadData[i][j];
                    }
                }
            }
            else {
                this.tslRespondent.Text = string.Format("Respondent: {0} - No qualifying data found", strRespID);

                // Clear table
                this.sheetData.RowCount = 0;
            }
        }

        /// <summary>
        /// Builds the result row by row: each X row gets Y[i] appended as its last column, and the
        /// new row is stacked under the previous ones. For example, X = [[1,0,1],[0,1,0]] and Y =
        /// [5,2] give [[1,0,1,5],[0,1,0,2]].
        /// </summary>
        public double[][] GetRespondentDesign(BuildRespondent respondent)
        {
            // Name: GetRespondentDesign
            // Return: double[][] aadRespondentDesign - design matrix data
            // Params: respondent - current fetched respondent
            // Purpose: Combine respondent's design matrix and response into one matrix

            if (respondent.X != null && respondent.X.Length > 0)
            {
                double[][] aadResp = null;

                for (int i = 0; i < respondent.X.RowCount(); i++)
                {
                    double[] adXRow = respondent.X[i];

                    if (aadResp == null)
                    {
                        aadResp = adXRow.ConcatColumn(respondent.Y[i]).ToJaggedMatrix();
                    }
                    else {
                        aadResp = aadResp.ConcatRows(adXRow.ConcatColumn(respondent.Y[i]).ToJaggedMatrix());
                    }
                }

                return aadResp;

            }
            else
            {
                // A null or empty X throws here, and both callers catch it and show the message.
                throw new ArgumentException("The respondent has no tasks.");
            }
        }

        /// <summary>
        /// Positions are filled consecutively from 0, so the position before the current one is
        /// always cached.
        /// </summary>
        private void tsbtPrevious_Click(object sender, EventArgs e)
        {

            this.iRespondentIdx--;
            LoadData(this.dicRespIDs[this.iRespondentIdx], this.dicRespData[this.iRespondentIdx]);
            this.tsbtPrevious.Enabled = this.iRespondentIdx > 0;
        }

        /// <summary>
        /// The index is advanced first and then handled in one of three ways: replay a cached
        /// position, fetch a new respondent, or refuse because of the license limit. Each failure
        /// path decrements it again so it still points at the respondent on screen.
        /// </summary>
        private void tsbtNext_Click(object sender, EventArgs e)
        {

            this.iRespondentIdx++;

            // After stepping back with Previous, Next replays cached respondents without calling
            // Build again.
            if (this.dicRespIDs.ContainsKey(this.iRespondentIdx))
            {
                LoadData(this.dicRespIDs[this.iRespondentIdx], this.dicRespData[this.iRespondentIdx]);
            }
            else if (this.dicRespIDs.Count <= this.iNumLicensedRespondents)
            {
                // Load next respondent
                try
                {
                    // Build is read forward only, so new respondents are fetched only when the
                    // index has moved past every cached position.
                    BuildRespondentResult respinfo = this.Build.GetNextRespondent();
                    while (respinfo.Status == BuildRespondentResultStatus.NOTQUALIFIED)
                    {
                        respinfo = this.Build.GetNextRespondent();
                    }

                    if (respinfo.Status == BuildRespondentResultStatus.OK)
                    {
                        double[][] daRespData = GetRespondentDesign(respinfo.Respondent);

                        this.dicRespIDs[this.iRespondentIdx] = respinfo.Respondent.ID;
                        this.dicRespData[this.iRespondentIdx] = daRespData;

                        LoadData(respinfo.Respondent.ID, daRespData);
                    }
                    else
                    {
                        MessageBox.Show("There are no more respondents.", "Build Preview", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // The index reverts because nothing was cached at the new position.
                        iRespondentIdx--;
                    }

                }
                catch (Exception loadex)
                {
                    MessageBox.Show(loadex.Message, "Build Preview", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    iRespondentIdx--;
                }
            }
            else 
            {
                // Fetching is allowed only while the cached count is at most
                // iNumLicensedRespondents; past that the move is refused and the index reverts.
                MessageBox.Show("Your license does not allow the loading of additional respondents.", "Build Preview", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                iRespondentIdx--;
            }

            // Set after every outcome, so a failed move from position 0 back to 0 still leaves
            // Previous disabled.
            this.tsbtPrevious.Enabled = this.iRespondentIdx > 0;
        }

        /// <summary>
        /// Disposing components also releases timerUpdate, which was created inside that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The sheet starts at 5 by 5 and is resized by Initialize and LoadData.
        /// OperationMode.ReadOnly keeps cells from being edited. The placeholder label text is
        /// replaced once a respondent is loaded or Initialize fails.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuildPreviewForm));
            DefaultFocusIndicatorRenderer defaultFocusIndicatorRenderer1 = new DefaultFocusIndicatorRenderer();
            DefaultScrollBarRenderer defaultScrollBarRenderer1 = new DefaultScrollBarRenderer();
            DefaultScrollBarRenderer defaultScrollBarRenderer2 = new DefaultScrollBarRenderer();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.toolStrip1 = new ToolStrip();
            this.tsbtPrevious = new ToolStripButton();
            this.tslRespondent = new ToolStripLabel();
            this.tsbtNext = new ToolStripButton();
            this.gridData = new FpSpread();
            this.sheetData = new SheetView();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sheetData)).BeginInit();
            this.SuspendLayout();
            // 
            // timerUpdate
            // 
            this.timerUpdate.Enabled = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.tsbtPrevious,
                this.tslRespondent,
                this.tsbtNext});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(784, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbtPrevious
            // 
            this.tsbtPrevious.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.tsbtPrevious.Image = ((Image)(resources.GetObject("tsbtPrevious.Image")));
            this.tsbtPrevious.ImageTransparentColor = Color.Magenta;
            this.tsbtPrevious.Name = "tsbtPrevious";
            this.tsbtPrevious.Size = new Size(23, 22);
            this.tsbtPrevious.Text = "Previous";
            this.tsbtPrevious.ToolTipText = "Preview the previous respondent";
            this.tsbtPrevious.Click += new EventHandler(this.tsbtPrevious_Click);
            // 
            // tslRespondent
            // 
            this.tslRespondent.Name = "tslRespondent";
            this.tslRespondent.Size = new Size(113, 22);
            this.tslRespondent.Text = "Respondent AAAAA";
            // 
            // tsbtNext
            // 
            this.tsbtNext.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            this.tsbtNext.Image = ((Image)(resources.GetObject("tsbtNext.Image")));
            this.tsbtNext.ImageTransparentColor = Color.Magenta;
            this.tsbtNext.Name = "tsbtNext";
            this.tsbtNext.Size = new Size(23, 22);
            this.tsbtNext.Text = "Next";
            this.tsbtNext.ToolTipText = "Preview the next respondent";
            this.tsbtNext.Click += new EventHandler(this.tsbtNext_Click);
            // 
            // gridData
            // 
            this.gridData.AccessibleDescription = "";
            this.gridData.AllowUserZoom = false;
            this.gridData.ClipboardOptions = ClipboardOptions.NoHeaders;
            this.gridData.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
            this.gridData.Dock = DockStyle.Fill;
            this.gridData.FocusRenderer = defaultFocusIndicatorRenderer1;
            this.gridData.HorizontalScrollBar.Buttons = new FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.gridData.HorizontalScrollBar.Name = "";
            this.gridData.HorizontalScrollBar.Renderer = defaultScrollBarRenderer1;
            this.gridData.HorizontalScrollBar.TabIndex = 0;
            this.gridData.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            this.gridData.Location = new Point(0, 25);
            this.gridData.Name = "gridData";
            this.gridData.RowSplitBoxPolicy = SplitBoxPolicy.Never;
            this.gridData.Sheets.AddRange(new SheetView[] {
                this.sheetData});
            this.gridData.Size = new Size(784, 537);
            this.gridData.Skin = DefaultSpreadSkins.Classic;
            this.gridData.TabIndex = 2;
            this.gridData.TabStripInsertTab = false;
            this.gridData.TabStripPolicy = TabStripPolicy.Never;
            this.gridData.TitleInfo.BackColor = SystemColors.Control;
            this.gridData.VerticalScrollBar.Buttons = new FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.gridData.VerticalScrollBar.Name = "";
            this.gridData.VerticalScrollBar.Renderer = defaultScrollBarRenderer2;
            this.gridData.VerticalScrollBar.TabIndex = 13;
            this.gridData.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            this.gridData.VisualStyles = VisualStyles.Off;
            // 
            // sheetData
            // 
            this.sheetData.Reset();
            this.sheetData.SheetName = "Sheet1";
            this.sheetData.ReferenceStyle = ReferenceStyle.R1C1;
            this.sheetData.ColumnCount = 5;
            this.sheetData.RowCount = 5;
            this.sheetData.RowHeader.ColumnCount = 1;
            this.sheetData.ActiveSkin = DefaultSkins.Classic;
            this.sheetData.AutoCalculation = false;
            this.sheetData.AutoGenerateColumns = false;
            this.sheetData.ColumnFooter.Columns.Default.VisualStyles = VisualStyles.Auto;
            this.sheetData.ColumnFooter.DefaultStyle.NoteIndicatorColor = Color.Red;
            this.sheetData.ColumnFooter.DefaultStyle.Parent = "HeaderDefault";
            this.sheetData.ColumnFooter.Rows.Default.VisualStyles = VisualStyles.Auto;
            this.sheetData.ColumnFooterSheetCornerStyle.NoteIndicatorColor = Color.Red;
            this.sheetData.ColumnFooterSheetCornerStyle.Parent = "HeaderDefault";
            this.sheetData.ColumnHeader.AutoText = HeaderAutoText.Blank;
            this.sheetData.ColumnHeader.Columns.Default.VisualStyles = VisualStyles.Auto;
            this.sheetData.ColumnHeader.DefaultStyle.NoteIndicatorColor = Color.Red;
            this.sheetData.ColumnHeader.DefaultStyle.Parent = "HeaderDefault";
            this.sheetData.ColumnHeader.Rows.Default.VisualStyles = VisualStyles.Auto;
            this.sheetData.ColumnHeader.Rows.Get(0).Height = 39F;
            this.sheetData.OperationMode = OperationMode.ReadOnly;
            this.sheetData.RowHeader.AutoText = HeaderAutoText.Blank;
            this.sheetData.RowHeader.Columns.Default.Resizable = true;
            this.sheetData.RowHeader.Columns.Default.VisualStyles = VisualStyles.Auto;
            this.sheetData.RowHeader.Columns.Get(0).Width = 35F;
            this.sheetData.RowHeader.DefaultStyle.NoteIndicatorColor = Color.Red;
            this.sheetData.RowHeader.DefaultStyle.Parent = "HeaderDefault";
            this.sheetData.RowHeader.Rows.Default.VisualStyles = VisualStyles.Auto;
            this.sheetData.SheetCornerStyle.NoteIndicatorColor = Color.Red;
            this.sheetData.SheetCornerStyle.Parent = "HeaderDefault";
            this.sheetData.ReferenceStyle = ReferenceStyle.A1;
            // 
            // BuildPreviewForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(784, 562);
            this.Controls.Add(this.gridData);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "BuildPreviewForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Preview Design Matrix";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sheetData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
