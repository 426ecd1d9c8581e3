/*
 * Keeps the user's application settings in memory and persists them as XML in a file whose path
 * does not include the product version. ApplicationSettings wraps one ApplicationSettings_v4_8_0
 * object and exposes its fields as properties. Save serializes that object, and Load reads the
 * file back, choosing which class to deserialize from the root element name. Files in the older
 * layouts (v4_0_0, v4_0_4, v4_1_0, v4_2_0) are upgraded through a chain of explicit conversion
 * operators, each stepping one layout forward until v4_8_0 is reached. Per-extension output
 * options are read and written by reflection on the bool fields of that class.
 */
using BRASATEC.Desktop.Application.Abstractions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BRASATEC.Desktop.Legacy.MemoryManagement;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.LatentClass.App {
    /// <summary>
    /// Until Load replaces it, every property returns the field defaults of the v4_8_0 object
    /// created by the _parameters initializer.
    /// </summary>
    public class ApplicationSettings : ICbcLatentClassApplicationSettings {
        #region Variables
        private readonly string _settingsFile;
        private ApplicationSettings_v4_8_0 _parameters = new ApplicationSettings_v4_8_0();
        #endregion
        #region Constructors
        public ApplicationSettings() {
            var applicationDataPath = System.Windows.Forms.Application.UserAppDataPath;
            var productVersion = System.Windows.Forms.Application.ProductVersion;
            // Replaces the version segment of the per-user data path with the file name, so every
            // version reads and writes the same file. For example, …\Product\<version> becomes
            // …\Product\LClassSettings.xml. Replace acts on every occurrence of the version text
            // in the path.
            _settingsFile = applicationDataPath.Replace(productVersion, "LClassSettings.xml");
        }
        #endregion
        #region IApplicationSettings Implementation
        public CultureInfo CurrentCulture {
            get { return _parameters.CurrentCulture; }
            set { _parameters.CurrentCulture = value; }
        }

        public VersionCheckOptions UpdateCheckOption {
            get { return _parameters.UpdateCheckOption; }
            set { _parameters.UpdateCheckOption = value; }
        }

        /// <summary>
        /// There is no setter. The FormStateManager held in the 4.8.0 object is returned, and it is
        /// serialized by Save together with the other fields.
        /// </summary>
        public IFormStateManager FormStateManager {
            get { return _parameters.FormStateManager; }
        }

        /// <summary>
        /// Saves the settings
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        public bool Save() {
            // Any exception, for example from an unwritable folder, is shown in a message box and
            // turns into a false return value. Nothing is thrown to the caller.
            try {
                // The second argument is the default XML namespace. The root element keeps the
                // type name ApplicationSettings_v4_8_0, and Load matches on that name.
                var oSerializer = new XmlSerializer(typeof (ApplicationSettings_v4_8_0), "ApplicationSettings");
                var oXmlWriter = new XmlTextWriter(_settingsFile, System.Text.Encoding.UTF8) {
                    Formatting = Formatting.Indented
                };

                oSerializer.Serialize(oXmlWriter, _parameters);
                oXmlWriter.Close();
            } catch (Exception e) {
                MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        ///     Loads the settings, restoring all values to defaults if the load is not successful.
        /// </summary>
        /// <returns>true if the read was successful, false otherwise.</returns>
        public bool Load() {
            try {
                // A missing file is not treated as an error: defaults are installed and true is
                // returned.
                if (File.Exists(_settingsFile)) {
                    // Open a new XMLDocument for the file
                    System.Xml.XmlDocument oXmlDocument = new System.Xml.XmlDocument();
                    oXmlDocument.Load(_settingsFile);
                    // LastChild is the last top-level node. After the XML declaration, that is the
                    // root element, whose name identifies the settings class that wrote the file.
                    string strFirstNode = oXmlDocument.LastChild.Name;

                    // The branches run from newest to oldest. Each one deserializes with the class
                    // named by the root and then casts to v4_8_0 through the conversion operators.
                    // A root name matching none of these classes leaves _parameters unchanged, and
                    // the method still returns true.
                    if (strFirstNode == typeof (ApplicationSettings_v4_8_0).Name) {
                        var oSerializer = new XmlSerializer(typeof(ApplicationSettings_v4_8_0), "ApplicationSettings");
                        var oXmlReader = new XmlTextReader(_settingsFile) { DtdProcessing = DtdProcessing.Prohibit };

                        var oParameters = oSerializer.Deserialize(oXmlReader) as ApplicationSettings_v4_8_0;
                        oXmlReader.Close();
                        _parameters = oParameters;
                    } else if (strFirstNode == typeof (ApplicationSettings_v4_2_0).Name) {
                        var oSerializer = new XmlSerializer(typeof(ApplicationSettings_v4_2_0), "ApplicationSettings");
                        var oXmlReader = new XmlTextReader(_settingsFile) { DtdProcessing = DtdProcessing.Prohibit };

                        var oParameters = oSerializer.Deserialize(oXmlReader) as ApplicationSettings_v4_2_0;
                        oXmlReader.Close();
                        _parameters = (ApplicationSettings_v4_8_0) oParameters;
                    } else if (strFirstNode == typeof (ApplicationSettings_v4_1_0).Name) {
                        var oSerializer = new XmlSerializer(typeof(ApplicationSettings_v4_1_0), "ApplicationSettings");
                        var oXmlReader = new XmlTextReader(_settingsFile) { DtdProcessing = DtdProcessing.Prohibit };

                        var oParameters = oSerializer.Deserialize(oXmlReader) as ApplicationSettings_v4_1_0;
                        oXmlReader.Close();
                        _parameters = (ApplicationSettings_v4_8_0) oParameters;
                    } else if (strFirstNode == typeof (ApplicationSettings_v4_0_4).Name) {
                        var oSerializer = new XmlSerializer(typeof(ApplicationSettings_v4_0_4), "ApplicationSettings");
                        var oXmlReader = new XmlTextReader(_settingsFile) { DtdProcessing = DtdProcessing.Prohibit };

                        var oParameters = oSerializer.Deserialize(oXmlReader) as ApplicationSettings_v4_0_4;
                        oXmlReader.Close();
                        _parameters = (ApplicationSettings_v4_8_0) oParameters;
                    } else if (strFirstNode == typeof (ApplicationSettings_v4_0_0).Name) {
                        var oSerializer = new XmlSerializer(typeof(ApplicationSettings_v4_0_0), "ApplicationSettings");
                        var oXmlReader = new XmlTextReader(_settingsFile) { DtdProcessing = DtdProcessing.Prohibit };

                        var oParameters = oSerializer.Deserialize(oXmlReader) as ApplicationSettings_v4_0_0;
                        oXmlReader.Close();
                        _parameters = (ApplicationSettings_v4_8_0) oParameters;
                    }
                } else _parameters = new ApplicationSettings_v4_8_0();
            } catch (FileNotFoundException) {
                // This exception can still occur if the file disappears between the Exists check
                // and the read. It is handled like a missing file: defaults are installed and true
                // is returned.
                _parameters = new ApplicationSettings_v4_8_0();
            } catch (Exception e) {
                // Any other failure, such as malformed XML or a deserialization error, is written
                // to the trace output. Defaults are then restored and false is returned.
                Trace.WriteLine(e.Message);
                _parameters = new ApplicationSettings_v4_8_0();
                return false;
            }
            return true;
        }

        public object GetSetting(string strSettingName) {
            try {
                // Looks up a public property of this class by its exact, case-sensitive name and
                // returns its value boxed. For an unknown name, GetProperty yields null, and the
                // resulting exception is swallowed, so the caller receives null. Fields of the
                // 4.8.0 object are not reachable this way, only the properties.
                return GetType().GetProperty(strSettingName).GetValue(this, null);
            } catch {
                return null;
            }
        }
        #endregion IApplicationSettings implementation
        #region Public Properties
        public string ProjectFolder {
            get { return _parameters.ProjectFolder; }
            set { _parameters.ProjectFolder = value; }
        }

        /// <summary>
        /// The array reference itself is returned, so changing its elements changes the stored
        /// settings directly.
        /// </summary>
        public string[] MostRecentlyUsed {
            get { return _parameters.MostRecentlyUsed; }
            set { _parameters.MostRecentlyUsed = value; }
        }

        public StartupOption StartupOption {
            get { return _parameters.StartupOption; }
            set { _parameters.StartupOption = value; }
        }

        public System.Drawing.Font DataEditorFont {
            get { return _parameters.DataEditorFont; }
            set { _parameters.DataEditorFont = value; }
        }

        public IEnumerable<string> FileExtensions {
            // Each entry must match a public bool field on the 4.8.0 class. Matching is
            // case-sensitive, so ExtensionToKey maps "PXX" to the field named Pxx.
            get { return new[] {"CSV", "PROB", "INDV", "LAY", "LCU", "ID", "PXX", "LOG"}; }
        }

        /// <summary>
        /// Turns an extension into a field name. For example, ".pxx" becomes "PXX" after ToUpper
        /// and removal of the dot, and then "Pxx"; "csv" becomes "CSV". The leading dot is
        /// optional.
        /// </summary>
        private string ExtensionToKey(string fileExtension) {
            string strKey = fileExtension.ToUpper().Replace(".", "");
            if (strKey == "RESTART") strKey = "RES";
            if (strKey == "PXX") strKey = "Pxx";
            return strKey;
        }

        public bool GetFileOption(string fileExtension) {
            string strKey = ExtensionToKey(fileExtension);
            // GetField matches public fields case-sensitively, so the key has to equal a bool
            // field name of ApplicationSettings_v4_8_0 exactly. The boxed value is then unboxed to
            // bool.
            return (bool)_parameters.GetType().GetField(strKey).GetValue(_parameters);
        }

        public void SetFileOption(string fileExtension, bool include) {
            string strKey = ExtensionToKey(fileExtension);
            // Writes the flag into that same field by reflection. The change lives only in memory
            // until Save is called.
            _parameters.GetType().GetField(strKey).SetValue(_parameters, include);
        }

        public bool ShowBuildWindow {
            get { return _parameters.ShowBuildWindow; }
            set { _parameters.ShowBuildWindow = value; }
        }

        #endregion
    }

    /// <summary>
    /// Oldest layout, used only to deserialize and upgrade files written in it. It stores window
    /// geometry in separate fields and has no culture.
    /// </summary>
    public class ApplicationSettings_v4_0_0 {
        #region Variables
        public FormWindowState ScreenState;
        public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public string[] MostRecentlyUsed = {string.Empty, string.Empty, string.Empty, string.Empty};
        public System.Drawing.Size ScreenSize = new System.Drawing.Size(800, 600);
        public System.Drawing.Point ScreenLocation = new System.Drawing.Point(100, 100);
        public SerializableFont DataEditorFont = new System.Drawing.Font("Courier New", 8);
        public bool CSV = true;
        public bool PROB = true;
        public bool LCU = true;
        public bool ID = true;
        public bool Pxx = true;
        public bool LOG = true;
        public MemoryManagementScheme MemoryScheme;
        public int FileSize = 134217728;
        public bool WebUpdates = true;
        #endregion
    }

    public class ApplicationSettings_v4_0_4 {
        #region Variables
        public FormWindowState ScreenState;
        public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public string[] MostRecentlyUsed = {string.Empty, string.Empty, string.Empty, string.Empty};
        public System.Drawing.Size ScreenSize = new System.Drawing.Size(800, 600);
        public System.Drawing.Point ScreenLocation = new System.Drawing.Point(100, 100);
        public SerializableFont DataEditorFont = new System.Drawing.Font("Courier New", 8);
        public bool CSV = true;
        public bool PROB = true;
        public bool LCU = true;
        public bool ID = true;
        public bool Pxx = true;
        public bool LOG = true;
        public MemoryManagementScheme MemoryScheme;
        public int FileSize = 134217728;
        public bool WebUpdates = true;
        /// <summary>
        /// CultureInfo is not written to XML directly. CurrentCultureName carries it as a culture
        /// name instead.
        /// </summary>
        [XmlIgnore] 
        public CultureInfo CurrentCulture = CultureInfo.CurrentCulture;
        #endregion
        #region Properties
        public string CurrentCultureName {
            get { return CurrentCulture.Name; }
            set {
                // On load, the name is turned back into a specific culture; for example, "en"
                // gives a specific culture such as en-US. An empty name falls back to the culture
                // current at that moment.
                if (value.Length > 0) CurrentCulture = CultureInfo.CreateSpecificCulture(value);
                else CurrentCulture = CultureInfo.CurrentCulture;
            }
        }
        #endregion
        #region Explicit Conversion
        /// <summary>
        /// First upgrade step: every field is copied one to one. Because 4.0.0 had no culture, the
        /// culture current at conversion time is used. MostRecentlyUsed shares the same array with
        /// the old object.
        /// </summary>
        public static explicit operator ApplicationSettings_v4_0_4(ApplicationSettings_v4_0_0 oOldSettings) {
            var oNewSettings = new ApplicationSettings_v4_0_4 {
                ProjectFolder = oOldSettings.ProjectFolder,
                MostRecentlyUsed = oOldSettings.MostRecentlyUsed,
                ScreenSize = oOldSettings.ScreenSize,
                ScreenLocation = oOldSettings.ScreenLocation,
                ScreenState = oOldSettings.ScreenState,
                DataEditorFont = oOldSettings.DataEditorFont,
                CSV = oOldSettings.CSV,
                PROB = oOldSettings.PROB,
                LCU = oOldSettings.LCU,
                ID = oOldSettings.ID,
                Pxx = oOldSettings.Pxx,
                LOG = oOldSettings.LOG,
                MemoryScheme = oOldSettings.MemoryScheme,
                FileSize = oOldSettings.FileSize,
                WebUpdates = oOldSettings.WebUpdates,
                CurrentCulture = CultureInfo.CurrentCulture
            };

            return oNewSettings;
        }
        #endregion
    }

    /// <summary>
    /// From this layout on, ScreenSize, ScreenLocation and ScreenState are gone, and window state
    /// lives in a FormStateManager. StartupOption and UpdateCheckOption are new here.
    /// </summary>
    public class ApplicationSettings_v4_1_0 {
        #region Variables
        public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public string[] MostRecentlyUsed = {string.Empty, string.Empty, string.Empty, string.Empty};
        public FormStateManager FormStateManager = new FormStateManager();
        public SerializableFont DataEditorFont = new System.Drawing.Font("Courier New", 8);
        public StartupOption StartupOption;
        public bool CSV = true;
        public bool PROB = true;
        public bool LCU = true;
        public bool ID = true;
        public bool Pxx = true;
        public bool LOG = true;
        public MemoryManagementScheme MemoryScheme;
        public int FileSize = 134217728;
        public VersionCheckOptions UpdateCheckOption;
        [XmlIgnore]
        public CultureInfo CurrentCulture = CultureInfo.CurrentCulture;
        #endregion
        #region Properties
        public string CurrentCultureName {
            get { return CurrentCulture.Name; }
            set {
                if (value.Length > 0) CurrentCulture = CultureInfo.CreateSpecificCulture(value);
                else CurrentCulture = CultureInfo.CurrentCulture;
            }
        }
        #endregion
        #region Explicit Conversion
        public static explicit operator ApplicationSettings_v4_1_0(ApplicationSettings_v4_0_0 oOldSettings) {
            // Goes through v4_0_4 first, so both older types are built by the single copy routine
            // below.
            return (ApplicationSettings_v4_1_0) (ApplicationSettings_v4_0_4) oOldSettings;
        }

        public static explicit operator ApplicationSettings_v4_1_0(ApplicationSettings_v4_0_4 oOldSettings) {
            // WebUpdates maps onto the new enum: true gives VersionCheckOptions.All, false gives
            // None. StartupOption starts at Default, the three screen fields are dropped, and
            // FormStateManager keeps its new default instance.
            var oNewSettings = new ApplicationSettings_v4_1_0 {
                ProjectFolder = oOldSettings.ProjectFolder,
                MostRecentlyUsed = oOldSettings.MostRecentlyUsed,
                DataEditorFont = oOldSettings.DataEditorFont,
                StartupOption = StartupOption.Default,
                CSV = oOldSettings.CSV,
                PROB = oOldSettings.PROB,
                LCU = oOldSettings.LCU,
                ID = oOldSettings.ID,
                Pxx = oOldSettings.Pxx,
                LOG = oOldSettings.LOG,
                MemoryScheme = oOldSettings.MemoryScheme,
                FileSize = oOldSettings.FileSize,
                UpdateCheckOption = oOldSettings.WebUpdates ? VersionCheckOptions.All : VersionCheckOptions.None,
                CurrentCulture = CultureInfo.CurrentCulture
            };

            return oNewSettings;
        }
        #endregion
    }

    /// <summary>
    /// Adds the INDV and LAY options and no longer has MemoryScheme or FileSize. Those two values
    /// are dropped when a 4.1.0 object is converted.
    /// </summary>
    public class ApplicationSettings_v4_2_0 {
        #region Variables
        public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public string[] MostRecentlyUsed = {string.Empty, string.Empty, string.Empty, string.Empty};
        public FormStateManager FormStateManager = new FormStateManager();
        public SerializableFont DataEditorFont = new System.Drawing.Font("Courier New", 8);
        public StartupOption StartupOption;
        public bool CSV = true;
        public bool PROB = true;
        public bool INDV = true;
        public bool LAY = true;
        public bool LCU = true;
        public bool ID = true;
        public bool Pxx = true;
        public bool LOG = true;
        public VersionCheckOptions UpdateCheckOption;
        [XmlIgnore]
        public CultureInfo CurrentCulture = CultureInfo.CurrentCulture;
        #endregion
        #region Properties
        public string CurrentCultureName {
            get { return CurrentCulture.Name; }
            set {
                if (value.Length > 0) CurrentCulture = CultureInfo.CreateSpecificCulture(value);
                else CurrentCulture = CultureInfo.CurrentCulture;
            }
        }
        #endregion
        #region Explicit Conversion
        public static explicit operator ApplicationSettings_v4_2_0(ApplicationSettings_v4_0_0 oOldSettings) {
            return (ApplicationSettings_v4_2_0) (ApplicationSettings_v4_0_4) oOldSettings;
        }
        
        public static explicit operator ApplicationSettings_v4_2_0(ApplicationSettings_v4_0_4 oOldSettings) {
            return (ApplicationSettings_v4_2_0) (ApplicationSettings_v4_1_0) oOldSettings;
        }

        public static explicit operator ApplicationSettings_v4_2_0(ApplicationSettings_v4_1_0 oOldSettings) {
            // INDV and LAY do not exist in 4.1.0, so they keep their default of true.
            // FormStateManager is not copied either, so the new object uses its own default
            // manager. Culture and startup option carry over unchanged.
            var oNewSettings = new ApplicationSettings_v4_2_0 {
                ProjectFolder = oOldSettings.ProjectFolder,
                MostRecentlyUsed = oOldSettings.MostRecentlyUsed,
                DataEditorFont = oOldSettings.DataEditorFont,
                StartupOption = oOldSettings.StartupOption,
                CSV = oOldSettings.CSV,
                PROB = oOldSettings.PROB,
                LCU = oOldSettings.LCU,
                ID = oOldSettings.ID,
                Pxx = oOldSettings.Pxx,
                LOG = oOldSettings.LOG,
                UpdateCheckOption = oOldSettings.UpdateCheckOption,
                CurrentCulture = oOldSettings.CurrentCulture
            };
            return oNewSettings;
        }
        #endregion
    }

    /// <summary>
    /// Current layout. Save always writes this class, and every successful Load ends with an object
    /// of this type. Its bool field names have to keep matching the FileExtensions list.
    /// </summary>
    public class ApplicationSettings_v4_8_0 {
        #region Variables
        public string ProjectFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        public string[] MostRecentlyUsed = {string.Empty, string.Empty, string.Empty, string.Empty};
        public FormStateManager FormStateManager = new FormStateManager();
        public SerializableFont DataEditorFont = new System.Drawing.Font("Courier New", 8);
        public StartupOption StartupOption;
        public bool CSV = true;
        public bool PROB = true;
        public bool INDV = true;
        public bool LAY = true;
        public bool LCU = true;
        public bool ID = true;
        public bool Pxx = true;
        public bool LOG = true;
        public VersionCheckOptions UpdateCheckOption;
        [XmlIgnore]
        public CultureInfo CurrentCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// New in this layout. It is true both as the field default and in the conversion from
        /// 4.2.0, so files in older layouts load with it set to true.
        /// </summary>
        public bool ShowBuildWindow = true;
        #endregion
        #region Properties
        public string CurrentCultureName {
            get { return CurrentCulture.Name; }
            set {
                if (value.Length > 0) CurrentCulture = CultureInfo.CreateSpecificCulture(value);
                else CurrentCulture = CultureInfo.CurrentCulture;
            }
        }
        #endregion
        #region Explicit Conversion
        /// <summary>
        /// Each older type is routed through the next layout's operator, so a 4.0.0 object passes
        /// through 4.0.4, 4.1.0 and 4.2.0 before reaching this class.
        /// </summary>
        public static explicit operator ApplicationSettings_v4_8_0(ApplicationSettings_v4_0_0 oldSettings) {
            return (ApplicationSettings_v4_8_0) (ApplicationSettings_v4_0_4) oldSettings;
        }
        
        public static explicit operator ApplicationSettings_v4_8_0(ApplicationSettings_v4_0_4 oldSettings) {
            return (ApplicationSettings_v4_8_0) (ApplicationSettings_v4_1_0) oldSettings;
        }

        public static explicit operator ApplicationSettings_v4_8_0(ApplicationSettings_v4_1_0 oldSettings) {
            return (ApplicationSettings_v4_8_0) (ApplicationSettings_v4_2_0) oldSettings;
        }

        public static explicit operator ApplicationSettings_v4_8_0(ApplicationSettings_v4_2_0 oldSettings) {
            // Copies the 4.2.0 fields except INDV, LAY and FormStateManager. Those take this
            // class's defaults: true, true and a new manager.
            var newSettings = new ApplicationSettings_v4_8_0 {
                ProjectFolder = oldSettings.ProjectFolder,
                MostRecentlyUsed = oldSettings.MostRecentlyUsed,
                DataEditorFont = oldSettings.DataEditorFont,
                StartupOption = oldSettings.StartupOption,
                CSV = oldSettings.CSV,
                PROB = oldSettings.PROB,
                LCU = oldSettings.LCU,
                ID = oldSettings.ID,
                Pxx = oldSettings.Pxx,
                LOG = oldSettings.LOG,
                UpdateCheckOption = oldSettings.UpdateCheckOption,
                CurrentCulture = oldSettings.CurrentCulture,
                ShowBuildWindow = true
            };
            return newSettings;
        }
        #endregion
    }
}
