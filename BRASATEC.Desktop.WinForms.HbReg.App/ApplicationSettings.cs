/*
 * Keeps the program settings in one ApplicationSettings_v1_0_0 object and stores it as XML in a
 * single file under the user's application data folder. Load first replaces the object with a
 * default one and then, if the file exists, with the deserialized one, and Save serializes the
 * current object back. Every property, GetSetting and the file option methods read or write
 * through _parameters, so values set before Load are replaced when it runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.HbReg.App
{
	/// <summary>
	/// Facade over the saved settings; every property reads or writes the one
	/// ApplicationSettings_v1_0_0 instance held in _parameters.
	/// </summary>
	public class ApplicationSettings : IHbRegApplicationSettings
	{
		readonly string _settingsFile;
		ApplicationSettings_v1_0_0 _parameters = new ApplicationSettings_v1_0_0();

		public ApplicationSettings()
		{
			// One settings file beside the per-version folders, shared by every version.
			_settingsFile = System.Windows.Forms.Application.UserAppDataPath.Replace(System.Windows.Forms.Application.ProductVersion, "HBRegSettings.xml");
		}

		public CultureInfo CurrentCulture
		{
			get { return _parameters.CurrentCulture; }
			set { _parameters.CurrentCulture = value; }
		}

		public VersionCheckOptions UpdateCheckOption
		{
			get { return _parameters.UpdateCheckOption; }
			set { _parameters.UpdateCheckOption = value; }
		}

		public IFormStateManager FormStateManager
		{
			get { return _parameters.FormStateManager; }
		}

		public bool Save()
		{
			try
			{
				// Load builds its serializer with the same root name "ApplicationSettings", which
				// it needs to read this file back.
				var xs = new XmlSerializer(typeof(ApplicationSettings_v1_0_0), "ApplicationSettings");
				using (var xtw = new XmlTextWriter(_settingsFile, System.Text.Encoding.UTF8) { Formatting = Formatting.Indented })
					xs.Serialize(xtw, _parameters);
			}
			catch (Exception ex)
			{
				// A failed write is shown to the user and returns false; the settings in memory
				// are left as they were.
				MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		public bool Load()
		{
			try
			{
				// Starting from defaults means a missing file gives the default settings and still
				// returns true.
				_parameters = new ApplicationSettings_v1_0_0();
				if (File.Exists(_settingsFile))
				{
					var xs = new XmlSerializer(typeof(ApplicationSettings_v1_0_0), "ApplicationSettings");
					using (var xtr = new XmlTextReader(_settingsFile) { XmlResolver = null })
						_parameters = (ApplicationSettings_v1_0_0)xs.Deserialize(xtr);
				}
			}
			catch (Exception ex)
			{
				// An unreadable file falls back to defaults and reports false.
				Trace.WriteLine(ex.Message);
				_parameters = new ApplicationSettings_v1_0_0();
				return false;
			}
			return true;
		}

		public object GetSetting(string strSettingName)
		{
			try
			{
				// Reads a public property of this class by name; an unknown name or a getter that
				// throws yields null instead of an exception.
				return GetType().GetProperty(strSettingName).GetValue(this, null);
			}
			catch
			{
				return null;
			}
		}

		public string ProjectFolder
		{
			get { return _parameters.ProjectFolder; }
			set { _parameters.ProjectFolder = value; }
		}

		public string[] MostRecentlyUsed
		{
			// Both directions copy, so changing the returned array or the array passed in does not
			// change the stored list.
			get { return _parameters.MostRecentlyUsed.ToArray(); }
			set { _parameters.MostRecentlyUsed = new List<string>(value); }
		}

		public StartupOption StartupOption
		{
			get { return _parameters.StartupOption; }
			set { _parameters.StartupOption = value; }
		}

		public Font DataEditorFont
		{
			get { return _parameters.DataEditorFont; }
			set { _parameters.DataEditorFont = value; }
		}

		public GraphData GraphData
		{
			get { return _parameters.GraphData; }
			set { _parameters.GraphData = value; }
		}

		/// <summary>Keys of GetFileOption/SetFileOption; each is a bool field of the saved format.</summary>
		public IEnumerable<string> FileExtensions => new[] { "CSV", "DRA", "STD", "PRC", "ALP", "COV", "LOG" };

		public bool GetFileOption(string fileExtension)
		{
			// The key is upper-cased and its dots are removed, so ".csv" and "csv" both read the
			// CSV field of the stored settings by reflection.
			return (bool)_parameters.GetType().GetField(fileExtension.ToUpper().Replace(".", "")).GetValue(_parameters);
		}

		public void SetFileOption(string fileExtension, bool include)
		{
			_parameters.GetType().GetField(fileExtension.ToUpper().Replace(".", "")).SetValue(_parameters, include);
		}
	}
}
