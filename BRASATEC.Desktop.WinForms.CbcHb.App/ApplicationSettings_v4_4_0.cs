/*
 * Adds on/off flags for HBU, LOG and RES files and a GraphData value to the 4.2.0 fields. Every
 * older format is converted through 4.2.0 first, so a 4.0.0 object goes from 4.0.0 to 4.0.1, to
 * 4.2.0 and then to 4.4.0, and each step fills in what it added. These flag names match the keys
 * ApplicationSettings looks up by reflection, and RES also stands for restart files there.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.MemoryManagement;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
    [ExcludeFromCodeCoverage]
    public class ApplicationSettings_v4_4_0
    {
        public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public string[] MostRecentlyUsed = new[] { string.Empty, string.Empty, string.Empty, string.Empty };
        public Size ScreenSize = new Size(800, 600);
        public Point ScreenLocation = new Point(100, 100);
        public FormWindowState ScreenState;
        public SerializableFont DataEditorFont = new Font("Courier New", 8);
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
        /// <summary>
        /// Has no initializer; the conversion sets GraphData.Default, while a stored file without
        /// this element leaves the type's default value.
        /// </summary>
        public GraphData GraphData;

        public static explicit operator ApplicationSettings_v4_4_0(ApplicationSettings_v4_0_0 oOldSettings)
        {
            // Casts to 4.2.0 first, and that cast itself routes 4.0.0 through 4.0.1.
            return (ApplicationSettings_v4_4_0) (ApplicationSettings_v4_2_0) oOldSettings;
        }
        public static explicit operator ApplicationSettings_v4_4_0(ApplicationSettings_v4_0_1 oOldSettings)
        {
            return (ApplicationSettings_v4_4_0) (ApplicationSettings_v4_2_0) oOldSettings;
        }
        public static explicit operator ApplicationSettings_v4_4_0(ApplicationSettings_v4_2_0 oOldSettings)
        {
            var oNewSettings = new ApplicationSettings_v4_4_0();
            oNewSettings.ProjectFolder = oOldSettings.ProjectFolder;
            oNewSettings.MostRecentlyUsed = oOldSettings.MostRecentlyUsed;
            oNewSettings.ScreenSize = oOldSettings.ScreenSize;
            oNewSettings.ScreenLocation = oOldSettings.ScreenLocation;
            oNewSettings.ScreenState = oOldSettings.ScreenState;
            oNewSettings.DataEditorFont = oOldSettings.DataEditorFont;
            // Flags that are new in this format start out switched on for every converted file.
            oNewSettings.HBU = true;
            oNewSettings.CSV = oOldSettings.CSV;
            oNewSettings.STD = oOldSettings.STD;
            oNewSettings.LAY = oOldSettings.LAY;
            oNewSettings.ALP = oOldSettings.ALP;
            oNewSettings.BET = oOldSettings.BET;
            oNewSettings.COV = oOldSettings.COV;
            oNewSettings.SUM = oOldSettings.SUM;
            oNewSettings.PRC = oOldSettings.PRC;
            oNewSettings.LOG = true;
            oNewSettings.RES = true;
            // The memory settings are copied unchanged, unlike the 4.0.1 step, which reset them.
            oNewSettings.MemoryScheme = oOldSettings.MemoryScheme;
            oNewSettings.DataFileSize = oOldSettings.DataFileSize;
            oNewSettings.CurFileSize = oOldSettings.CurFileSize;
            oNewSettings.CumFileSize = oOldSettings.CumFileSize;
            oNewSettings.WebUpdates = oOldSettings.WebUpdates;
            // Older formats had no graph settings, so GraphData.Default is used.
            oNewSettings.GraphData = GraphData.Default;
            return oNewSettings;
        }
    }
}
