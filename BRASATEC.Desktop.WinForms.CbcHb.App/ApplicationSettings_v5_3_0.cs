using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.MemoryManagement;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
	/// <summary>
	/// This class serializes "AppSettings.xml" files from v5.3.0-v5.7.0.  It cannot be removed from the app without code change.
	/// The settings of this file can be read as an "ApplicationSettings_v5_7_0" object. 
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class ApplicationSettings_v5_3_0
	{
		/// <summary>
		/// An array of four Strings used to store the most
		/// recently used values for case ID, weight, filter and
		/// enumerated levels.
		/// </summary>
		public string[] MostRecentlyUsed = new[] { string.Empty, string.Empty, string.Empty, string.Empty };

		/// <summary>
		/// A structure allowing the MDI parent window to store and
		/// retrieve its previous size, position and state in the
		/// application settings.
		/// </summary>
		public FormStateManager FormStateManager = new FormStateManager();

		/// <summary>
		/// The font used by the data editor.
		/// </summary>
		public SerializableFont DataEditorFont = (SerializableFont)new Font("Courier New", 8f);

		/// <summary>
		/// A boolean indicating whether the HBU window (now called Analysis Results) 
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool HBU = true;

		/// <summary>
		/// A boolean indicating whether the CSV window (now called Individual Estimates (.csv))
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool CSV = true;

		/// <summary>
		/// A boolean indicating whether the STD window (now called Population Estimates)
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool STD = true;

		/// <summary>
		/// A boolean indicating whether the LAY window (now called Layout and Design (.lay)) 
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool LAY = true;

		/// <summary>
		/// A boolean indicating whether the ALP window (now called Alpha draws (.alc)) 
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool ALP = true;

		/// <summary>
		/// A boolean indicating whether the BET window (now called Random draws (.bet))
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool BET = true;

		/// <summary>
		/// A boolean indicating whether the COV window (now called Prior covariance matrix (.cov)) 
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool COV = true;

		/// <summary>
		/// A boolean indicating whether the SUM window (now called Log info)
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool SUM = true;

		/// <summary>
		/// A boolean indicating whether the PRC window (now called Custom attribute priors)
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool PRC = true;

		/// <summary>
		/// A boolean indicating whether the LOG window (now called Log file (.log))
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool LOG = true;

		/// <summary>
		/// A boolean indicating whether the RES window (now called Respondent results)
		/// should be displayed on opening a CHO project file or opening this application.
		/// </summary>
		public bool RES = true;

		/// <summary>
		/// A string that stores the folder where all data gets saved and
		/// loaded from (mainly data).  Defaults to "My Documents".
		/// </summary>
		public string ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		/// <summary>
		/// The maximum size of the main data file in bytes before it is saved as a CUM file.
		/// </summary>
		public int DataFileSize = BRASATECMemory.SizeOfMegabyte * 4;

		/// <summary>
		/// The maximum size of the "current" data file in bytes before it is saved as a CUM file.
		/// </summary>
		public int CurFileSize = BRASATECMemory.SizeOfMegabyte * 4;

		/// <summary>
		/// The maximum size of all CUM files combined in bytes before they get deleted and a CUM is created to save the data.
		/// </summary>
		public int CumFileSize = BRASATECMemory.SizeOfMegabyte * 4;

		/// <summary>
		/// Agent settings for whether or not HB should check for updates.
		/// </summary>
		public VersionCheckOptions UpdateCheckOption;

		/// <summary>
		/// Rule for deciding whether to show the log-in page on startup depending on whether a default user is stored.
		/// </summary>
		public StartupOption StartupOption;

		/// <summary>
		/// The memory management scheme.
		/// </summary>
		public MemoryManagementScheme MemoryScheme;

		/// <summary>
		/// A structure containing all the information used to create
		/// graphs via CoUtilGraph.  Line colors, scatter plot colors,
		/// labels, and so on.  I don't know why I didn't make sure I
		/// understood what was in this structure before deciding to
		/// serialize it, but what are you gonna do.
		/// </summary>
		public GraphData GraphData;

		/// <summary>
		/// The CultureInfo currently in use.
		/// </summary>
		[XmlIgnore]
		public CultureInfo CurrentCulture = CultureInfo.CurrentCulture;

		/// <summary>
		/// Name of the CultureInfo currently in use.
		/// </summary>
		public string CurrentCultureName
		{
			// The getter reads CurrentCulture, which XmlSerializer ignores, so this string
			// property is how the culture is written to and read back from the settings XML.
			get { return CurrentCulture.Name; }
			set
			{ 
				// An empty name falls back to the thread's current culture rather than being
				// passed to CreateSpecificCulture. A null value throws here, because Length is
				// read before any check.
				if (value.Length > 0)
				{
					// CreateSpecificCulture turns a neutral name into a specific culture, so "fr"
					// yields a culture such as "fr-FR" and the name written on the next save can
					// differ from the name that was read.
					CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(value);
				}
				else
				{
					CurrentCulture = System.Globalization.CultureInfo.CurrentCulture;
				}
			}
		}

		/// <summary>
		/// Each older version is cast to v4_4_0 first and then walks forward one hop at a time
		/// through v5_0_0 and v5_2_0. A field added at any step is therefore filled by that step's
		/// conversion only.
		/// </summary>
		public static explicit operator ApplicationSettings_v5_3_0(ApplicationSettings_v4_0_0 oOldSettings)
		{
			return (ApplicationSettings_v5_3_0)(ApplicationSettings_v4_4_0)oOldSettings;
		}

		public static explicit operator ApplicationSettings_v5_3_0(ApplicationSettings_v4_0_1 oOldSettings)
		{
			return (ApplicationSettings_v5_3_0)(ApplicationSettings_v4_4_0)oOldSettings;
		}

		public static explicit operator ApplicationSettings_v5_3_0(ApplicationSettings_v4_2_0 oOldSettings)
		{
			return (ApplicationSettings_v5_3_0)(ApplicationSettings_v4_4_0)oOldSettings;

		}

		/// <summary>
		/// This is one hop in the chain. It depends on a v5_0_0 conversion from v4_4_0 existing in
		/// that class.
		/// </summary>
		public static explicit operator ApplicationSettings_v5_3_0(ApplicationSettings_v4_4_0 oOldSettings)
		{
			return (ApplicationSettings_v5_3_0)(ApplicationSettings_v5_0_0)oOldSettings;
		}

		public static explicit operator ApplicationSettings_v5_3_0(ApplicationSettings_v5_0_0 oOldSettings)
		{
			return (ApplicationSettings_v5_3_0)(ApplicationSettings_v5_2_0)oOldSettings;
		}

		/// <summary>
		/// This is the only conversion that builds a v5_3_0 directly, and every older cast ends
		/// here. The MostRecentlyUsed array, the font and GraphData are assigned by reference and
		/// are not copied.
		/// </summary>
		public static explicit operator ApplicationSettings_v5_3_0(ApplicationSettings_v5_2_0 oOldSettings)
		{
			var oNewSettings = new ApplicationSettings_v5_3_0
			{
				ProjectFolder = oOldSettings.ProjectFolder,
				MostRecentlyUsed = oOldSettings.MostRecentlyUsed,
				DataEditorFont = oOldSettings.DataEditorFont
			};

			// The older boolean maps onto the two-valued StartupOption, true to ShowPage and false
			// to DoNotShowPage.
			if (oOldSettings.ShowWizardOnStart)
				oNewSettings.StartupOption = StartupOption.ShowPage;
			else
				oNewSettings.StartupOption = StartupOption.DoNotShowPage;

			oNewSettings.HBU = oOldSettings.HBU;
			oNewSettings.CSV = oOldSettings.CSV;
			oNewSettings.STD = oOldSettings.STD;
			oNewSettings.LAY = oOldSettings.LAY;
			oNewSettings.ALP = oOldSettings.ALP;
			oNewSettings.BET = oOldSettings.BET;
			oNewSettings.COV = oOldSettings.COV;
			oNewSettings.SUM = oOldSettings.SUM;
			oNewSettings.PRC = oOldSettings.PRC;
			oNewSettings.LOG = oOldSettings.LOG;
			oNewSettings.RES = oOldSettings.RES;

			// The older WebUpdates flag maps onto VersionCheckOptions, true to Check and false to
			// DoNotCheck.
			if (oOldSettings.WebUpdates)
				oNewSettings.UpdateCheckOption = VersionCheckOptions.Check;
			else
				oNewSettings.UpdateCheckOption = VersionCheckOptions.DoNotCheck;

			oNewSettings.GraphData = oOldSettings.GraphData;

			// The culture object is assigned as is, so this step does not go through
			// CurrentCultureName or re-create the culture.
			oNewSettings.CurrentCulture = oOldSettings.CurrentCulture;

			return oNewSettings;
		}
	}
}
