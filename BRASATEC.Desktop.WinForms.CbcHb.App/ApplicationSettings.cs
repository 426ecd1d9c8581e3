/*
 * Keeps the CBCHB user settings in one object of the current settings class and stores it as
 * indented UTF-8 XML. Load reads the root element name of the stored XML to pick which older
 * settings class to deserialize, then converts the result into the current class with an explicit
 * cast; any exception falls back to a fresh default object. Every public property reads and writes
 * straight through to that object, so values set before Load are lost when Load replaces it, and
 * Save writes whatever it holds at that moment. File-type flags are reached by reflection, using
 * the file extension as the field name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.MemoryManagement;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.CbcHb.App
{
    /// <summary>
    /// Application settings for the CBCHB application
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ApplicationSettings : ICbcHbApplicationSettings
    {
        private readonly string _settingsFile;
        /// <summary>
        /// Starts as a default object so every property works before Load; Load swaps in a new
        /// instance rather than updating this one.
        /// </summary>
        private ApplicationSettings_v5_7_0 _parameters = new ApplicationSettings_v5_7_0();

        public ApplicationSettings()
        {
            // UserAppDataPath ends in the product version folder, so replacing the version text
            // with the file name puts the file one level up, e.g.
            // ...\<company>\<product>\<version> becomes ...\<company>\<product>\CBCHBSettings.xml;
            // String.Replace changes every occurrence of that text in the path.
            _settingsFile = System.Windows.Forms.Application.UserAppDataPath.Replace(System.Windows.Forms.Application.ProductVersion, "CBCHBSettings.xml");
        }

        public CultureInfo CurrentCulture
        {
            get => _parameters.CurrentCulture;
            set => _parameters.CurrentCulture = value;
        }

        public VersionCheckOptions UpdateCheckOption
        {
            get => _parameters.UpdateCheckOption;
            set => _parameters.UpdateCheckOption = value;
        }
        public IFormStateManager FormStateManager => _parameters.FormStateManager;

        /// <summary>
        /// Save application settings
        /// </summary>
        public bool Save()
        {
            try
            {
                // The second argument is the default XML namespace, not a root name, so the root
                // element takes its name from the class; Load relies on that name to detect the
                // format.
                var xs = new XmlSerializer(typeof (ApplicationSettings_v5_7_0), ("ApplicationSettings"));
                var xtw = new XmlTextWriter(_settingsFile, Encoding.UTF8) {Formatting = Formatting.Indented};
                xs.Serialize(xtw, _parameters);
                xtw.Close();
            }
            catch (Exception? oEx)
            {
                // Errors are shown to the user instead of thrown, and the false result tells the
                // caller that saving failed.
                MessageBox.Show(oEx.Message, oEx.Source, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Load application settings
        /// </summary>
        public bool Load()
        {
            try
            {
                if (File.Exists(_settingsFile))
                {
                    var xmldoc = new XmlDocument { XmlResolver = null };
                    xmldoc.Load(_settingsFile);
                    // The root element follows any XML declaration, so LastChild is the root, and
                    // its Name is the class name written by the serializer, e.g.
                    // ApplicationSettings_v5_3_0.
                    string sClassName = xmldoc.LastChild.Name;
                    // One branch runs at most; a root name that matches none leaves _parameters as
                    // it was, and Load still returns true.
                    if (sClassName == typeof(ApplicationSettings_v5_7_0).Name)
                    {
                        var xs = new XmlSerializer(typeof(ApplicationSettings_v5_7_0), ("ApplicationSettings"));
                        var xtr = new XmlTextReader(_settingsFile) { XmlResolver = null };
                        ApplicationSettings_v5_7_0? parameters = xs.Deserialize(xtr) as ApplicationSettings_v5_7_0;
                        xtr.Close();
                        _parameters = parameters;
                    } else if (sClassName == typeof(ApplicationSettings_v5_3_0).Name)
                    {
                        var xs = new XmlSerializer(typeof(ApplicationSettings_v5_3_0), ("ApplicationSettings"));
                        var xtr = new XmlTextReader(_settingsFile) { XmlResolver = null };
                        ApplicationSettings_v5_3_0? oOldSettings = xs.Deserialize(xtr) as ApplicationSettings_v5_3_0;
                        xtr.Close();
                        _parameters = (ApplicationSettings_v5_7_0)oOldSettings;
                    }
                    else if (sClassName == typeof(ApplicationSettings_v5_2_0).Name)
                    {
                        var xs = new XmlSerializer(typeof (ApplicationSettings_v5_2_0), ("ApplicationSettings"));
                        var xtr = new XmlTextReader(_settingsFile) { XmlResolver = null };
                        ApplicationSettings_v5_2_0? oOldSettings = xs.Deserialize(xtr) as ApplicationSettings_v5_2_0;
                        xtr.Close();
                        _parameters = (ApplicationSettings_v5_7_0)oOldSettings;
                    }
                    else if (sClassName == typeof (ApplicationSettings_v5_0_0).Name)
                    {
                        var xs = new XmlSerializer(typeof (ApplicationSettings_v5_0_0), ("ApplicationSettings"));
                        var xtr = new XmlTextReader(_settingsFile) { XmlResolver = null };
                        ApplicationSettings_v5_0_0? oOldSettings = xs.Deserialize(xtr) as ApplicationSettings_v5_0_0;
                        xtr.Close();
                        _parameters = (ApplicationSettings_v5_7_0)oOldSettings;
                    }
                    else if (sClassName == typeof (ApplicationSettings_v4_4_0).Name)
                    {
                        var xs = new XmlSerializer(typeof (ApplicationSettings_v4_4_0), ("ApplicationSettings"));
                        var xtr = new XmlTextReader(_settingsFile) { XmlResolver = null };
                        ApplicationSettings_v4_4_0? oOldSettings = xs.Deserialize(xtr) as ApplicationSettings_v4_4_0;
                        xtr.Close();
                        _parameters = (ApplicationSettings_v5_7_0)oOldSettings;
                    }
                    else if (sClassName == typeof (ApplicationSettings_v4_2_0).Name)
                    {
                        var xs = new XmlSerializer(typeof (ApplicationSettings_v4_2_0), ("ApplicationSettings"));
                        var xtr = new XmlTextReader(_settingsFile) { XmlResolver = null };
                        ApplicationSettings_v4_2_0? oOldSettings = xs.Deserialize(xtr) as ApplicationSettings_v4_2_0;
                        xtr.Close();
                        _parameters = (ApplicationSettings_v5_7_0)oOldSettings;
                    }
                    else if (sClassName == typeof (ApplicationSettings_v4_0_1).Name)
                    {
                        var xs = new XmlSerializer(typeof (ApplicationSettings_v4_0_1), ("ApplicationSettings"));
                        var xtr = new XmlTextReader(_settingsFile) { XmlResolver = null };
                        ApplicationSettings_v4_0_1? oOldSettings = xs.Deserialize(xtr) as ApplicationSettings_v4_0_1;
                        xtr.Close();
                        _parameters = (ApplicationSettings_v5_7_0)oOldSettings;
                    }
                    else if (sClassName == typeof (ApplicationSettings_v4_0_0).Name)
                    {
                        var xs = new XmlSerializer(typeof (ApplicationSettings_v4_0_0), ("ApplicationSettings"));
                        var xtr = new XmlTextReader(_settingsFile) { XmlResolver = null };
                        ApplicationSettings_v4_0_0? oOldSettings = xs.Deserialize(xtr) as ApplicationSettings_v4_0_0;
                        xtr.Close();
                        _parameters = (ApplicationSettings_v5_7_0)oOldSettings;
                    }
                }
                else
                {
                    var sOld4_0SettingsFile = Path.Combine(System.Windows.Forms.Application.UserAppDataPath.Replace(System.Windows.Forms.Application.ProductVersion, "4.0.0.0"), @"CBCHBSettings.xml");
                    if (File.Exists(sOld4_0SettingsFile))
                    {
                        var xmldoc = new XmlDocument { XmlResolver = null };
                        xmldoc.Load(sOld4_0SettingsFile);
                        if (xmldoc.LastChild.Name == typeof (ApplicationSettings_v4_0_0).Name)
                        {
                            var xs = new XmlSerializer(typeof (ApplicationSettings_v4_0_0), ("ApplicationSettings"));
                            var xtr = new XmlTextReader(sOld4_0SettingsFile) { XmlResolver = null };
                            ApplicationSettings_v4_0_0? oOldSettings = xs.Deserialize(xtr) as ApplicationSettings_v4_0_0;
                            xtr.Close();
                            _parameters = (ApplicationSettings_v5_7_0)oOldSettings;
                        }
                    }
                    else
                    {
                        // No stored settings anywhere: defaults are used, and this counts as a
                        // successful load.
                        _parameters = new ApplicationSettings_v5_7_0();
                    }
                }
            }
            catch (FileNotFoundException)
            {
                // A file that is gone by the time it is read also gives defaults and true.
                _parameters = new ApplicationSettings_v5_7_0();
            }
            catch (Exception e)
            {
                // Any other failure, such as malformed XML or a failed conversion, is only traced;
                // defaults are installed, and false tells the caller that the stored settings were
                // not used.
                System.Diagnostics.Trace.WriteLine(e.Message);
                _parameters = new ApplicationSettings_v5_7_0();
                return false;
            }

            return true;
        }

        public object? GetSetting(string settingName)
        {
            try
            {
                // Looks up a public instance property of this class by its exact name, e.g.
                // "ProjectFolder"; an unknown name gives a null PropertyInfo, and the exception
                // that follows, like any thrown by the getter, is caught and turned into null.
                return GetType().GetProperty(settingName).GetValue(this, null);
            }
            catch
            {
                return null;
            }
        }

        public string ProjectFolder
        {
            get => _parameters.ProjectFolder;
            set => _parameters.ProjectFolder = value;
        }

        public string[] MostRecentlyUsed
        {
            get => _parameters.MostRecentlyUsed;
            set => _parameters.MostRecentlyUsed = value;
        }

        public StartupOption StartupOption
        {
            get => _parameters.StartupOption;
            set => _parameters.StartupOption = value;
        }

        public Font DataEditorFont
        {
            get => _parameters.DataEditorFont;
            set => _parameters.DataEditorFont = value;
        }

        /// <summary>
        /// Each entry is also the name of a public bool field on the parameters object, which
        /// GetFileOption and SetFileOption reach by reflection, so a new entry needs a matching
        /// field there.
        /// </summary>
        public IEnumerable<string> FileExtensions => new[] { "HBU", "CSV", "STD", "LAY", "ALP", "BET", "COV", "SUM", "PRC", "LOG", "RES" };

        private string ExtensionToKey(string fileExtension)
        {
            // Turns an extension into that field name: ".csv" and "csv" both give "CSV", and
            // "restart" gives "RESTART", which is mapped to "RES" below so restart files share the
            // RES flag.
            var sField = fileExtension.ToUpper().Replace(".", "");

            if (sField == "RESTART")
                sField = "RES";

            return sField;
        }

        public bool GetFileOption(string fileExtension)
        {
            var sField = ExtensionToKey(fileExtension);
            // The key must name a public field of the parameters object's runtime type; otherwise
            // GetField returns null and the call throws, as does the unboxing cast if the field is
            // not bool.
            return (bool)(_parameters.GetType().GetField(sField).GetValue(_parameters));
        }

        public void SetFileOption(string fileExtension, bool include)
        {
            var sField = ExtensionToKey(fileExtension);
            // Changes the flag only on the current parameters object; it is written to disk only
            // when Save is called, and a later Load replaces the object.
            _parameters.GetType().GetField(sField).SetValue(_parameters, include);
        }

        public GraphData GraphData
        {
            get => _parameters.GraphData;
            set => _parameters.GraphData = value;
        }

        public bool ShowBuildWindow
        {
            get => _parameters.ShowBuildWindow;
            set => _parameters.ShowBuildWindow = value;
        }
    }
}
