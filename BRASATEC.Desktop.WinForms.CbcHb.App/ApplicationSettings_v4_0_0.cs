/*
 * Holds the oldest settings format that Load still reads, as public fields that XmlSerializer
 * writes and reads by name; fields missing from a stored file keep the initializer defaults shown
 * here. Newer settings classes convert from it, directly or through chains of explicit operators.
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
    public class ApplicationSettings_v4_0_0
    {
        public string ProjectFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public string[] MostRecentlyUsed = new[] { string.Empty, string.Empty, string.Empty, string.Empty };
        public Size ScreenSize = new Size(600, 400);
        public Point ScreenLocation = new Point(100, 100);
        public FormWindowState ScreenState;
        public SUserIDInfo UserID;
        /// <summary>
        /// The Font is converted implicitly to SerializableFont, the type the serializer sees for
        /// this field.
        /// </summary>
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
        /// Default 128 megabytes, in the unit of BRASATECMemory.SizeOfMegabyte.
        /// </summary>
        public int MemFileSize = BRASATECMemory.SizeOfMegabyte * 128;
    }
}
