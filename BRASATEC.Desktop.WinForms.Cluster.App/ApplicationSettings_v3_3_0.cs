/*
 * Describes the stored settings layout that replaced the upper-case output flags with named ones,
 * and converts a v3_1_0 object into it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
	public class ApplicationSettings_v3_3_0
	{
		public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		public List<string> MostRecentlyUsed = new List<string>();
		public FormStateManager FormStateManager = new FormStateManager();
		public VersionCheckOptions UpdateCheckOption;
		public SerializableFont DataEditorFont = new Font("Courier New", 8);
		public StartupOption StartupOption;
		public bool ShowSortedDeviations = true;
		public bool TabulateAllSolutions;
		/// <summary>
		/// These four flags take the place of the GROUP, ENSEMBLE and LOG fields of v3_1_0.
		/// </summary>
		public bool GroupMeans = true;
		public bool GroupMembership = true;
		public bool Ensemble = true;
		public bool Log = true;

		/// <summary>
		/// An empty culture name falls back to the current culture, as in v3_1_0.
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
		/// Copies the common settings field by field, except the culture. The new object therefore
		/// keeps the current culture from its initializer. The old GROUP flag sets both GroupMeans
		/// and GroupMembership.
		/// </summary>
		public static explicit operator ApplicationSettings_v3_3_0(ApplicationSettings_v3_1_0 oldSettings)
		{
			var newSettings = new ApplicationSettings_v3_3_0
			{
				ProjectFolder = oldSettings.ProjectFolder,
				MostRecentlyUsed = oldSettings.MostRecentlyUsed,
				FormStateManager = oldSettings.FormStateManager,
				UpdateCheckOption = oldSettings.UpdateCheckOption,
				DataEditorFont = oldSettings.DataEditorFont,
				StartupOption = oldSettings.StartupOption,
				ShowSortedDeviations = oldSettings.ShowSortedDeviations,
				TabulateAllSolutions = oldSettings.TabulateAllSolutions,
				GroupMeans = oldSettings.GROUP,
				GroupMembership = oldSettings.GROUP,
				Ensemble = oldSettings.ENSEMBLE,
				Log = oldSettings.LOG
			};

			return newSettings;
		}
	}
}
