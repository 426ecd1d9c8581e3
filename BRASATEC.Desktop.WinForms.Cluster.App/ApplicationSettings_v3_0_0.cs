/*
 * Describes the oldest stored settings layout, so that XmlSerializer can still read files written
 * in it. Load converts it forward through v3_1_0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRASATEC.Desktop.Legacy.MemoryManagement;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
    public class ApplicationSettings_v3_0_0
	{
		/// <summary>
		/// The field initializers serve as defaults for any element a stored file lacks.
		/// </summary>
		public string ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		public List<String> MostRecentlyUsed = new List<string>();
		public FormWindowState ScreenState;
		public Size ScreenSize = new Size(800, 600);
		public Point ScreenLocation = new Point(100, 100);
		public SerializableFont DataEditorFont = new Font("Courier New", 8);
		public bool GROUP = true;
		public bool ID = false;
		public bool LOG = true;
		public bool ENSEMBLE = true;
		public bool ShowSortedDeviations = true;
		public bool TabulateAllSolutions = false;
		public MemoryManagementScheme MemoryScheme = MemoryManagementScheme.VirtualMemory;
		/// <summary>
		/// Evaluates to 134,217,728, that is 2 shifted left by 26 bits.
		/// </summary>
		public int FileSize = 2 << 26;
		public bool WebUpdates = true;
	}
}
