/*
 * Describes the current settings layout, the only one that ApplicationSettings serializes and
 * exposes. It adds ShowBuildWindow and converts a v3_3_0 object into this layout.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
namespace BRASATEC.Desktop.WinForms.Cluster.App
{
	public class ApplicationSettings_v3_3_1
	{
		public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		public List<string> MostRecentlyUsed = new List<string>();
		public FormStateManager FormStateManager = new FormStateManager();
		public VersionCheckOptions UpdateCheckOption;
		public SerializableFont DataEditorFont = new Font("Courier New", 8);
		public StartupOption StartupOption;
		public bool ShowSortedDeviations = true;
		public bool TabulateAllSolutions;
		public bool GroupMeans = true;
		public bool GroupMembership = true;
		public bool Ensemble = true;
		public bool Log = true;

		/// <summary>
		/// The culture is stored by name because CurrentCulture is excluded from the XML. An empty
		/// name yields the current culture.
		/// </summary>
		public string CurrentCultureName
		{
			get { return CurrentCulture.Name; }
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
		/// Defaults to true, both here and in the conversion below, so upgraded settings show the
		/// build window.
		/// </summary>
		public bool ShowBuildWindow = true;

		/// <summary>
		/// Copies the v3_3_0 fields one to one, except the culture, which stays at this object's
		/// initial current culture. ShowBuildWindow is set explicitly to true.
		/// </summary>
		public static explicit operator ApplicationSettings_v3_3_1(ApplicationSettings_v3_3_0 oldSettings)
		{
			var newSettings = new ApplicationSettings_v3_3_1
			{
				ProjectFolder = oldSettings.ProjectFolder,
				MostRecentlyUsed = oldSettings.MostRecentlyUsed,
				FormStateManager = oldSettings.FormStateManager,
				UpdateCheckOption = oldSettings.UpdateCheckOption,
				DataEditorFont = oldSettings.DataEditorFont,
				StartupOption = oldSettings.StartupOption,
				ShowSortedDeviations = oldSettings.ShowSortedDeviations,
				TabulateAllSolutions = oldSettings.TabulateAllSolutions,
				GroupMeans = oldSettings.GroupMeans,
				GroupMembership = oldSettings.GroupMembership,
				Ensemble = oldSettings.Ensemble,
				Log = oldSettings.Log,
				ShowBuildWindow = true
			};

			return newSettings;
		}
	}
}
