using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.HbReg.App
{
	/// <summary>
	/// Current saved format, written by ApplicationSettings.Save; field names are the XML element
	/// names and the file option keys.
	/// </summary>
	public class ApplicationSettings_v1_0_0
	{
		public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		public List<string> MostRecentlyUsed = new List<string>();
		public FormStateManager FormStateManager = new FormStateManager();
		public VersionCheckOptions UpdateCheckOption;
		public SerializableFont DataEditorFont = new Font("Courier New", 8);
		public StartupOption StartupOption;
		public GraphData GraphData;
		public bool CSV = true;
		public bool DRA;
		public bool STD = true;
		public bool PRC = true;
		public bool ALP = true;
		public bool COV = true;
		public bool LOG = true;

		/// <summary>Empty name means the current thread culture.</summary>
		public string CurrentCultureName
		{
			get { return CurrentCulture.Name; }
			set { CurrentCulture = value.Length > 0 ? CultureInfo.CreateSpecificCulture(value) : CultureInfo.CurrentCulture; }
		}

		[XmlIgnore]
		public CultureInfo CurrentCulture = CultureInfo.CurrentCulture;
	}
}
