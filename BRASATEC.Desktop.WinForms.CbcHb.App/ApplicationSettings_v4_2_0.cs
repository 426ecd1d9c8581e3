/*
 * Replaces the single MemFileSize with a memory management scheme and three separate file sizes,
 * and drops UserID. Conversion from 4.0.0 goes through 4.0.1, so a 4.0.0 object passes both steps,
 * e.g. it arrives here with WebUpdates true because the 4.0.1 step set it.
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
    public class ApplicationSettings_v4_2_0
    {
        public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public string[] MostRecentlyUsed = new[] { string.Empty, string.Empty, string.Empty, string.Empty };
        /// <summary>
        /// The default window size is 800 x 600 here, but converted settings keep their stored
        /// size, e.g. an untouched 4.0.0 default of 600 x 400 stays 600 x 400.
        /// </summary>
        public Size ScreenSize = new Size(800, 600);
        public Point ScreenLocation = new Point(100, 100);
        public FormWindowState ScreenState;
        public SerializableFont DataEditorFont = new Font("Courier New", 8);
        public bool CSV = true;
        public bool STD = true;
        public bool LAY = true;
        public bool ALP = true;
        public bool BET = true;
        public bool COV = true;
        public bool SUM = true;
        public bool PRC = true;
        /// <summary>
        /// Has no initializer, so a file without this element gets the enum's default value, while
        /// the conversions below set Dynamic.
        /// </summary>
        public MemoryManagementScheme MemoryScheme;
        public int DataFileSize = BRASATECMemory.SizeOfMegabyte * 128;
        public int CurFileSize = BRASATECMemory.SizeOfMegabyte * 128;
        public int CumFileSize = BRASATECMemory.SizeOfMegabyte * 128;
        public bool WebUpdates = true;

        public static explicit operator ApplicationSettings_v4_2_0(ApplicationSettings_v4_0_0 oOldSettings)
        {
            return (ApplicationSettings_v4_2_0) (ApplicationSettings_v4_0_1) oOldSettings;
        }
        /// <summary>
        /// MemFileSize and UserID from 4.0.1 are not carried over; the scheme becomes Dynamic and
        /// all three sizes restart at 128 times SizeOfMegabyte, whatever MemFileSize held.
        /// </summary>
        public static explicit operator ApplicationSettings_v4_2_0(ApplicationSettings_v4_0_1 oOldSettings)
        {
            var oNewSettings = new ApplicationSettings_v4_2_0();
            oNewSettings.ProjectFolder = oOldSettings.ProjectFolder;
            oNewSettings.MostRecentlyUsed = oOldSettings.MostRecentlyUsed;
            oNewSettings.ScreenSize = oOldSettings.ScreenSize;
            oNewSettings.ScreenLocation = oOldSettings.ScreenLocation;
            oNewSettings.ScreenState = oOldSettings.ScreenState;
            oNewSettings.DataEditorFont = oOldSettings.DataEditorFont;
            oNewSettings.CSV = oOldSettings.CSV;
            oNewSettings.STD = oOldSettings.STD;
            oNewSettings.LAY = oOldSettings.LAY;
            oNewSettings.ALP = oOldSettings.ALP;
            oNewSettings.BET = oOldSettings.BET;
            oNewSettings.COV = oOldSettings.COV;
            oNewSettings.SUM = oOldSettings.SUM;
            oNewSettings.PRC = oOldSettings.PRC;
            oNewSettings.MemoryScheme = MemoryManagementScheme.Dynamic;
            oNewSettings.DataFileSize = BRASATECMemory.SizeOfMegabyte * 128;
            oNewSettings.CurFileSize = BRASATECMemory.SizeOfMegabyte * 128;
            oNewSettings.CumFileSize = BRASATECMemory.SizeOfMegabyte * 128;
            oNewSettings.WebUpdates = oOldSettings.WebUpdates;
            return oNewSettings;
        }

    }
}
