/*
 * Collects the utility values an estimation engine reports per iteration and renders them as an
 * 800x600 scatter-plot bitmap. ShowGraph opens a temporary binary file and resets the counters.
 * The legend and scale setters store labels and the x range. Each SetGraphUtilities call appends
 * one record and widens the running y range. HideGraph closes the writer, and CreateGraph then
 * reads the file back, draws the axes, labels and points, and deletes the file. The progress, pump
 * and display members required by the two graph interfaces do nothing here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CoCbcHbEngine = Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine;
using Interop.Legacy.CoUtilGraph;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
    [ExcludeFromCodeCoverage]
	public class WebUtilityGraph: CoCbcHbEngine.IUtilityGraph2
												, IUtilityGraph2
	{
		#region Private data
        /// <summary>
        /// Parameter j is drawn in GraphColors[j % 14], so parameter 14 uses black again.
        /// </summary>
        private static readonly Color[] GraphColors = new[]
                                               {
                                                   Color.FromArgb(0, 0, 0),
                                                   Color.FromArgb(0, 0, 255),
                                                   Color.FromArgb(0, 255, 0),
                                                   Color.FromArgb(0, 255, 255),
                                                   Color.FromArgb(255, 0, 0),
                                                   Color.FromArgb(255, 0, 255),
                                                   Color.FromArgb(255, 192, 0),
                                                   Color.FromArgb(0, 0, 128),
                                                   Color.FromArgb(0, 128, 0),
                                                   Color.FromArgb(0, 128, 128),
                                                   Color.FromArgb(128, 0, 0),
                                                   Color.FromArgb(128, 0, 128),
                                                   Color.FromArgb(128, 128, 0),
                                                   Color.FromArgb(128, 128, 128)
                                               };
		private string	strLegend,strHorzAxis,strVertAxis;
		/// <summary>
		/// These give the iteration at which convergence occurred and the total iteration count,
		/// which set the x scale.
		/// </summary>
		private int	iXConvergence,iTotalIters;
		private int	iNumParameters;
		private int	iSavedIterations;
		/// <summary>
		/// The running y range across all stored values, seeded in ShowGraph.
		/// </summary>
		private float fMaxY,fMinY;
		private BinaryWriter writer;
		private string strGraphFile;
		/// <summary>
		/// Computed in CreateGraph; ConvertXValue and ConvertYValue read it, so they give
		/// meaningful positions only after it is set.
		/// </summary>
		private Rectangle rectGraphArea;
		#endregion

		#region Interop.Legacy.CoUtilGraph.IUtilityGraph2 Implementation
		public	void SetParentWindow(int hWnd) {}	// parameter not needed for this implementation

		public	void ShowGraph(string bstrTitle)
		{
			// Each ShowGraph starts a new temporary file and zeroes the counters, so data from an
			// earlier run is never mixed in.
			strGraphFile = Path.GetTempFileName();
			writer = new BinaryWriter(File.Create(strGraphFile, 8192, FileOptions.SequentialScan));
			iNumParameters = 0;
			iSavedIterations = 0;
			// Seeded with opposite extremes so the first stored value replaces both bounds.
			fMaxY = int.MinValue;
			fMinY = int.MaxValue;
		}

		public void	SetGraphLegendText(string bstrLegend,string bstrHorzAxis,string bstrVertAxis)
		{
			strLegend = bstrLegend;
			strHorzAxis = bstrHorzAxis;
			strVertAxis = bstrVertAxis;
		}

		public	void SetGraphXScale(int lXConvergence,int lTotalIters)
		{
			iXConvergence = lXConvergence;
			iTotalIters = lTotalIters;
		}

		public void	SetGraphStatistics(string bstrStats)
		{
			// not implemented
		}

		/// <summary>
		/// Each record is an int32 iteration number followed by iNumParameters floats. The first
		/// call fixes the count, and a later call with a different count throws. psadDisplayUtils
		/// is not used.
		/// </summary>
		public	void SetGraphUtilities(int lIteration,ref double[] psadGraphUtils,ref double[] psadDisplayUtils)
		{
			// record number of graph parameters
			if (iNumParameters==0)
				iNumParameters = psadGraphUtils.Length;
			// throw an exception if number of parameters has changed
			else if (iNumParameters != psadGraphUtils.Length)
				throw new Exception("The number of parameters has changed.");

			// write iteration number, which fits in 32 bits
			writer.Write(lIteration);

			// write each parameter, which is a floating point value, as a float
			foreach (var d in psadGraphUtils)
			{
				// Values are stored as single precision, and the min/max are tracked on that float
				// so the scale matches what is read back.
				float f = Convert.ToSingle(d);
				writer.Write(f);
				fMaxY = Math.Max(fMaxY, f);
				fMinY = Math.Min(fMinY, f);
			}

			// CreateGraph reads exactly this many records.
			iSavedIterations++;
		}

		public	void PumpGraph(){}

		public	void PumpGraphUntilClose(){}

		public	void HideGraph()
		{
			// File.Create opened the file without sharing, so the writer must be closed here
			// before CreateGraph can open it for reading.
			writer.Close();
		}

		public void	ShowProgress(string bstrTitle){}

		public	void RestoreProgressWaitCursor(){}

		public	void PumpProgress(){}

		public	void AddProgressMessage(string bstrText,double dProgress){}

		public void	HideProgress(){}

		public	void DisplayStats(bool vbDisplayStats){}

		public void	DisplayGraph(bool vbDisplayGraph){}

		public	void DisplayUtils(bool vbDisplayUtils){}

		public void	SetCancelMsg(string bstrMsg){}

		/// <summary>
		/// Always returns false, so the engine is never told to cancel from here.
		/// </summary>
		public	bool PumpGraphCheckIsCanceled()
		{
			return(false);
		}

		public	Bitmap CreateGraph()
		{
			// create a bitmap to hold the completed graph
			int width = 800;
			int height = 600;
			var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			var g = Graphics.FromImage(bitmap);
			g.FillRectangle(Brushes.White, 0, 0, width, height);

			int nMargin = 3;
			float fFontHeight = 8.5F;
			var rectBounds = new Rectangle(nMargin, nMargin, width - 2 * nMargin, height - 2 * nMargin);
			// The graph area is inset 25 px on the left for the vertical label, 13 px at the top
			// for the legend and 18 px at the bottom for the axis label. Example: bounds
			// (3,3,794,594) give the area (28,16,769,563), with its bottom at 579.
			rectGraphArea = new Rectangle(rectBounds.Left + 25, rectBounds.Top + 13, rectBounds.Width - 25, rectBounds.Height - 31);
			var rectFullLegend = new Rectangle(rectBounds.Left, rectBounds.Top, rectBounds.Width, 16);
			var rectHorzLegend = new Rectangle(rectGraphArea.Left, rectGraphArea.Bottom, rectGraphArea.Width, 18);
			var rectConvergeArea = new Rectangle(rectGraphArea.X, rectGraphArea.Y, ConvertXValue(iXConvergence), rectGraphArea.Height);
			var rectVertLegend = new Rectangle(rectBounds.X, rectGraphArea.Y, rectGraphArea.X - rectBounds.X, rectGraphArea.Height);

			// add legends to graph
			g.FillRectangle(new SolidBrush(Color.FromArgb(240,240,240)),rectConvergeArea);
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Center;
            g.DrawString(strLegend, new Font("Arial", fFontHeight, FontStyle.Bold), Brushes.Black, rectFullLegend, sf);
			sf.LineAlignment = StringAlignment.Far;
			sf.Alignment = StringAlignment.Center;
			g.DrawString(strHorzAxis, new Font("Arial", fFontHeight), Brushes.Black, rectHorzLegend, sf);
			sf.Alignment = StringAlignment.Near;
            g.DrawString("0", new Font("Arial", fFontHeight), Brushes.Black, rectHorzLegend, sf);
            sf.Alignment = StringAlignment.Far;
            g.DrawString(iTotalIters.ToString(),new Font("Arial", fFontHeight), Brushes.Black, rectHorzLegend, sf);
			// Draws ten ticks at each tenth of the axis width, the tenth tick landing on the right
			// edge. With a width of 769, tick 1 is at 77 px.
			for (int i = 1; i <= 10; i++)
			{
				int x = Convert.ToInt32((rectHorzLegend.Width / 10.0) * i);
				g.DrawLine(Pens.Black, rectHorzLegend.Left + x, rectHorzLegend.Top, rectHorzLegend.Left + x, rectHorzLegend.Top + 4);
			}

			SizeF xSize = g.MeasureString("0", new Font("Arial", fFontHeight));
			// The "0" label is placed at zero's y position. Its measured width and height swap
			// roles because the text runs vertically.
			g.DrawString("0", new Font("Arial", fFontHeight), Brushes.Black, rectGraphArea.Left - xSize.Height - 3, ConvertYValue(0) - xSize.Width / 2, new StringFormat(StringFormatFlags.DirectionVertical));
			var sfVert = new StringFormat(StringFormatFlags.DirectionVertical);
			sfVert.LineAlignment = StringAlignment.Far;
			sfVert.Alignment = StringAlignment.Center;
			// Translating and then rotating 180 degrees turns the vertical axis label so it reads
			// bottom to top. ResetTransform restores normal drawing for what follows.
			g.TranslateTransform(rectVertLegend.Left+rectVertLegend.Width+1, rectVertLegend.Top*2+rectVertLegend.Height);
			g.RotateTransform(180);
			g.DrawString(strVertAxis, new Font("Arial", fFontHeight), Brushes.Black, rectVertLegend, sfVert);
			g.ResetTransform();

			// plot zero line
			g.DrawLine(new Pen(Color.FromArgb(170, 170, 170)), rectGraphArea.Left, ConvertYValue(0), rectGraphArea.Right, ConvertYValue(0));
			
			// place graph axis
			var pen = new Pen(Color.Black,2);
			pen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
			// The axes are drawn just outside the graph area so they do not cover points plotted
			// at its edges.
			g.DrawLine(pen, rectGraphArea.Left - 1, rectGraphArea.Top, rectGraphArea.Left - 1, rectGraphArea.Bottom);
			g.DrawLine(pen, rectGraphArea.Left - 2, rectGraphArea.Bottom, rectGraphArea.Right + 1, rectGraphArea.Bottom);
			
			// read in graph data, and plot results
			var reader = new BinaryReader(File.OpenRead(strGraphFile));
			// Records are read in the order SetGraphUtilities wrote them: one int, then
			// iNumParameters floats.
			for (int i = 0; i < iSavedIterations; i++)
			{
				int x = ConvertXValue(reader.ReadInt32());
				for (int j = 0; j < iNumParameters; j++)
				{
					int y = ConvertYValue(reader.ReadSingle());
					bitmap.SetPixel(x, y, GraphColors[j % GraphColors.Length]);
					// With fewer than 5000 total iterations, each point gets a second pixel to its
					// right.
					if (iTotalIters < 5000)
						bitmap.SetPixel(x + 1, y, GraphColors[j % GraphColors.Length]);
				}
			}

			reader.Close();
			// The temporary file is deleted after reading, so each ShowGraph run supports one
			// CreateGraph.
			File.Delete(strGraphFile);

			// return completed graph
			return bitmap;
		}

		/// <summary>
		/// Maps an iteration linearly, multiplying before the integer division. Example: width 769,
		/// 10000 total and iteration 5000 give 28 + 3845000/10000 = 412. A zero total maps
		/// everything to Left, avoiding division by zero.
		/// </summary>
		private int ConvertXValue(int i)
		{
			if (iTotalIters == 0)
				return rectGraphArea.Left;
			return (rectGraphArea.Left + (i * rectGraphArea.Width) / iTotalIters);
		}

		/// <summary>
		/// Maps fMaxY to the top and fMinY to the bottom of the graph area, and a near-zero range
		/// puts every value mid-height. Example: range -2..2, height 563, bottom 579 and f = 0 give
		/// 579 - 281.5 = 297.5, which Convert.ToInt32 rounds to even, 298.
		/// </summary>
		private int ConvertYValue(float f)
		{
			if ((fMaxY - fMinY) < float.Epsilon)
				return (rectGraphArea.Top + rectGraphArea.Height / 2);
			return Convert.ToInt32(rectGraphArea.Bottom - ((f - fMinY) * rectGraphArea.Height) / (fMaxY - fMinY));
		}
		#endregion
	}
}
