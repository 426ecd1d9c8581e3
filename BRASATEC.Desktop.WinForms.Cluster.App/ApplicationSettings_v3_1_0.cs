/*
 * Describes the second stored settings layout and converts a v3_0_0 object into it. Load chains
 * this conversion with the next one to reach the current layout.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
	public class ApplicationSettings_v3_1_0
	{
		public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		public List<string> MostRecentlyUsed = new List<string>();
		public FormStateManager FormStateManager = new FormStateManager();
		public VersionCheckOptions UpdateCheckOption;
		public SerializableFont DataEditorFont = new Font("Courier New", 8);
		public StartupOption StartupOption;
		public bool GROUP = true;
		public bool ID = true;
		public bool LOG = true;
		public bool ENSEMBLE = true;
		public bool ShowSortedDeviations = true;
		public bool TabulateAllSolutions = false;
		/// <summary>
		/// Stands in for CurrentCulture in the XML, because CultureInfo itself is excluded from
		/// serialization. An empty name falls back to the thread's current culture, and a neutral
		/// name such as "de" becomes the specific culture "de-DE".
		/// </summary>
		public string CurrentCultureName
		{
			get
			{ return CurrentCulture.Name; }
			set
			{
				if (value.Length > 0)
					CurrentCulture = CultureInfo.CreateSpecificCulture(value);
				else
					CurrentCulture = CultureInfo.CurrentCulture;
			}
		}

		[XmlIgnore]
		public CultureInfo CurrentCulture = CultureInfo.CurrentCulture;

		/// <summary>
		/// The old WebUpdates flag becomes an update-check option, StartupOption starts at None,
		/// and the culture is reset to the current one. The MostRecentlyUsed list is assigned by
		/// reference, so the old and new objects share it.
		/// </summary>
		public static explicit operator ApplicationSettings_v3_1_0(ApplicationSettings_v3_0_0 oOldSettings)
		{
			ApplicationSettings_v3_1_0 oNewSettings = new ApplicationSettings_v3_1_0()
			{
				ProjectFolder = oOldSettings.ProjectFolder,
				MostRecentlyUsed = oOldSettings.MostRecentlyUsed,
				DataEditorFont = oOldSettings.DataEditorFont,
				StartupOption = StartupOption.None,
				GROUP = oOldSettings.GROUP,
				ID = oOldSettings.ID,
				LOG = oOldSettings.LOG,
				ENSEMBLE = oOldSettings.ENSEMBLE,
                ShowSortedDeviations = oOldSettings.ShowSortedDeviations,
				TabulateAllSolutions = oOldSettings.TabulateAllSolutions
			};

			if (oOldSettings.WebUpdates)
				oNewSettings.UpdateCheckOption = VersionCheckOptions.ForAllVersions;
			else
				oNewSettings.UpdateCheckOption = VersionCheckOptions.DoNoCheck;

			oNewSettings.CurrentCulture = System.Globalization.CultureInfo.CurrentCulture;

			return oNewSettings;
		}
	}
}
