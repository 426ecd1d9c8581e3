/*
 * Adds a start-up wizard flag and a user interface culture to the 4.4.0 fields. The CultureInfo
 * itself is not serialized; the culture is stored and restored through its name in
 * CurrentCultureName, which XmlSerializer treats as a read/write string property. Conversions from
 * 4.0.0, 4.0.1 and 4.2.0 go through 4.4.0 first, so every older format reaches this class in the
 * same final step.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.MemoryManagement;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
    [ExcludeFromCodeCoverage]
    public class ApplicationSettings_v5_0_0
    {
        public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public string[] MostRecentlyUsed = new[] { string.Empty, string.Empty, string.Empty, string.Empty };
        public Size ScreenSize = new Size(800, 600);
        public Point ScreenLocation = new Point(100, 100);
        public FormWindowState ScreenState;
        public SerializableFont DataEditorFont = new Font("Courier New", 8);
        public bool ShowWizardOnStart = true;
        public bool HBU = true;
        public bool CSV = true;
        public bool STD = true;
        public bool LAY = true;
        public bool ALP = true;
        public bool BET = true;
        public bool COV = true;
        public bool SUM = true;
        public bool PRC = true;
        public bool LOG = true;
        public bool RES = true;
        public MemoryManagementScheme MemoryScheme;
        public int DataFileSize = BRASATECMemory.SizeOfMegabyte * 128;
        public int CurFileSize = BRASATECMemory.SizeOfMegabyte * 128;
        public int CumFileSize = BRASATECMemory.SizeOfMegabyte * 128;
        public bool WebUpdates = true;
        public GraphData GraphData;
        /// <summary>
        /// Taken from the thread's culture when the object is created, so a file without a culture
        /// name uses the culture that is current at load time.
        /// </summary>
        [XmlIgnore] public CultureInfo CurrentCulture = CultureInfo.CurrentCulture;
        public string CurrentCultureName
        {
            get => CurrentCulture.Name;
            // A non-empty name becomes a specific culture, e.g. "fr" gives "fr-FR" and "de-CH"
            // stays "de-CH"; an empty string falls back to the thread's current culture, so the
            // invariant culture, whose Name is empty, is saved as "" and comes back as the current
            // culture.
            set
            {
                if (value.Length > 0)
                    CurrentCulture = CultureInfo.CreateSpecificCulture(value);
                else
                    CurrentCulture = CultureInfo.CurrentCulture;
            }
        }

        public static explicit operator ApplicationSettings_v5_0_0(ApplicationSettings_v4_0_0 oOldSettings)
        {
            return (ApplicationSettings_v5_0_0) (ApplicationSettings_v4_4_0) oOldSettings;
        }
        public static explicit operator ApplicationSettings_v5_0_0(ApplicationSettings_v4_0_1 oOldSettings)
        {
            return (ApplicationSettings_v5_0_0) (ApplicationSettings_v4_4_0) oOldSettings;
        }
        public static explicit operator ApplicationSettings_v5_0_0(ApplicationSettings_v4_2_0 oOldSettings)
        {
            return (ApplicationSettings_v5_0_0) (ApplicationSettings_v4_4_0) oOldSettings;
        }

        /// <summary>
        /// This is the only conversion that builds a 5.0.0 object field by field; the other three
        /// route through it.
        /// </summary>
        public static explicit operator ApplicationSettings_v5_0_0(ApplicationSettings_v4_4_0 oOldSettings)
        {
            var oNewSettings = new ApplicationSettings_v5_0_0();
            oNewSettings.ProjectFolder = oOldSettings.ProjectFolder;
            oNewSettings.MostRecentlyUsed = oOldSettings.MostRecentlyUsed;
            oNewSettings.ScreenSize = oOldSettings.ScreenSize;
            oNewSettings.ScreenLocation = oOldSettings.ScreenLocation;
            oNewSettings.ScreenState = oOldSettings.ScreenState;
            oNewSettings.DataEditorFont = oOldSettings.DataEditorFont;
            // ShowWizardOnStart is new, so it is turned on for every converted file.
            oNewSettings.ShowWizardOnStart = true;
            // HBU, LOG and RES are copied, as 4.4.0 already stored them.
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
            oNewSettings.MemoryScheme = oOldSettings.MemoryScheme;
            oNewSettings.DataFileSize = oOldSettings.DataFileSize;
            oNewSettings.CurFileSize = oOldSettings.CurFileSize;
            oNewSettings.CumFileSize = oOldSettings.CumFileSize;
            oNewSettings.WebUpdates = oOldSettings.WebUpdates;
            // GraphData restarts from GraphData.Default instead of taking the 4.4.0 value.
            oNewSettings.GraphData = GraphData.Default;
            // No earlier format stored a culture, so the running thread's culture at conversion
            // time is used.
            oNewSettings.CurrentCulture = CultureInfo.CurrentCulture;
            return oNewSettings;
        }
    }
}
