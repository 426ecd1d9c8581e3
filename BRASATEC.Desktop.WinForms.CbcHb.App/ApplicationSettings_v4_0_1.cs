/*
 * Adds the WebUpdates flag to the 4.0.0 fields and converts a 4.0.0 object into this format by
 * copying each field by hand; the 4.2.0 conversion routes 4.0.0 data through this step.
 */
using System;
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
    public class ApplicationSettings_v4_0_1
    {
        public string ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public string[] MostRecentlyUsed = new[] { string.Empty, string.Empty, string.Empty, string.Empty };
        public Size ScreenSize = new Size(600, 400);
        public Point ScreenLocation = new Point(100, 100);
        public FormWindowState ScreenState;
        public SUserIDInfo UserID;
        public SerializableFont DataEditorFont = new Font("Courier New", 8);
        public bool CSV = true;
        public bool STD = true;
        public bool LAY = true;
        public bool ALP = true;
        public bool BET = true;
        public bool COV = true;
        public bool SUM = true;
        public bool PRC = true;
        public int MemFileSize = BRASATECMemory.SizeOfMegabyte * 128;
        /// <summary>
        /// 4.0.0 files have no element for this field, so on a direct read it keeps this default of
        /// true.
        /// </summary>
        public bool WebUpdates = true;

        /// <summary>
        /// Every 4.0.0 field is carried over, and WebUpdates, which 4.0.0 lacks, is forced to true.
        /// MostRecentlyUsed is an array, so the new object shares the old object's instance instead
        /// of getting a copy.
        /// </summary>
        public static explicit operator ApplicationSettings_v4_0_1(ApplicationSettings_v4_0_0 oOldSettings)
        {
            var oNewSettings = new ApplicationSettings_v4_0_1();
            // UserID is carried member by member, and only Line1, Line2 and Serial are copied.
            oNewSettings.UserID.Line1 = oOldSettings.UserID.Line1;
            oNewSettings.UserID.Line2 = oOldSettings.UserID.Line2;
            oNewSettings.UserID.Serial = oOldSettings.UserID.Serial;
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
            oNewSettings.MemFileSize = oOldSettings.MemFileSize;
            oNewSettings.WebUpdates = true;
            return oNewSettings;
        }
    }
}
