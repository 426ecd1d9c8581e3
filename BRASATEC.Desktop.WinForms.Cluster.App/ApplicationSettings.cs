/*
 * Holds the user's application settings in memory and stores them as one XML file in the user's
 * application-data folder. Every public property forwards to a single ApplicationSettings_v3_3_1
 * object, and Save serializes that object as it stands. Load reads the file and picks the settings
 * class whose name matches the XML root element. It then upgrades older layouts step by step
 * through their explicit conversion operators until it has a v3_3_1 object. GetSetting looks up
 * any public property by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cluster.Project;
using BRASATEC.Desktop.Legacy.MemoryManagement;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.WinForms.Application;

namespace BRASATEC.Desktop.WinForms.Cluster.App
{
	public class ApplicationSettings : IClusterApplicationSettings
	{
		readonly string _settingsFile;
		/// <summary>
		/// Starts with defaults, so the properties work before Load is called.
		/// </summary>
		ApplicationSettings_v3_3_1 _parameters = new ApplicationSettings_v3_3_1();

		public ApplicationSettings()
		{
			var folder = System.Windows.Forms.Application.UserAppDataPath;
			var currversion = System.Windows.Forms.Application.ProductVersion;
			// UserAppDataPath ends with a folder named after the product version. Replacing that
			// segment with the file name puts the file in the parent folder, shared by all
			// versions: for example, ...\Product\1.2.0 becomes ...\Product\CCEASettings.xml.
			_settingsFile = folder.Replace(currversion, "CCEASettings.xml");
		}

		public System.Globalization.CultureInfo CurrentCulture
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
				// The serializer names the root element after the class, and Load dispatches on
				// that name when it reads the file back.
				var xs = new XmlSerializer(typeof(ApplicationSettings_v3_3_1), "ApplicationSettings");
				var xtw = new XmlTextWriter(_settingsFile, System.Text.Encoding.UTF8) { Formatting = System.Xml.Formatting.Indented };
				xs.Serialize(xtw, _parameters);
				xtw.Close();
			}
			catch (Exception ex)
			{
				// On any failure the user sees the message and Save returns false; the in-memory
				// settings are left as they are.
				MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		public bool Load()
		{
			try
			{
				if (File.Exists(_settingsFile))
				{
					var document = new System.Xml.XmlDocument();
					document.Load(_settingsFile);
					// The name of the root element shows which settings class wrote the file.
					string rootName = document.LastChild.Name;
					// If the root name matches none of the four classes, _parameters is left
					// unchanged and Load still returns true.
					if (rootName == typeof(ApplicationSettings_v3_3_1).Name)
					{
						var xs = new XmlSerializer(typeof(ApplicationSettings_v3_3_1), "ApplicationSettings");
						var xtr = new XmlTextReader(_settingsFile);
						var parms = (xs.Deserialize(xtr) as ApplicationSettings_v3_3_1);
						xtr.Close();
						_parameters = parms;
					}
					else if (rootName == typeof(ApplicationSettings_v3_3_0).Name)
					{
						var xs = new XmlSerializer(typeof(ApplicationSettings_v3_3_0), "ApplicationSettings");
						var xtr = new XmlTextReader(_settingsFile);
						var parms = (xs.Deserialize(xtr) as ApplicationSettings_v3_3_0);
						xtr.Close();
						_parameters = (ApplicationSettings_v3_3_1)(parms);
					}
					else if (rootName == typeof(ApplicationSettings_v3_1_0).Name)
					{
						var xs = new XmlSerializer(typeof(ApplicationSettings_v3_1_0), "ApplicationSettings");
						var xtr = new XmlTextReader(_settingsFile);
						var parms = (xs.Deserialize(xtr) as ApplicationSettings_v3_1_0);
						xtr.Close();
						// Older layouts are upgraded by chaining the explicit operators: v3_1_0
						// goes to v3_3_0 and then to v3_3_1.
						_parameters = (ApplicationSettings_v3_3_1)(ApplicationSettings_v3_3_0)(parms);
					}
					else if (rootName == typeof(ApplicationSettings_v3_0_0).Name)
					{
						var xs = new XmlSerializer(typeof(ApplicationSettings_v3_0_0), "ApplicationSettings");
						var xtr = new XmlTextReader(_settingsFile);
						var parms = (xs.Deserialize(xtr) as ApplicationSettings_v3_0_0);
						xtr.Close();
						_parameters = (ApplicationSettings_v3_3_1)(ApplicationSettings_v3_3_0)(ApplicationSettings_v3_1_0)(parms);
					}
				}
				else
				{
					_parameters = new ApplicationSettings_v3_3_1();
				}
			}
			catch (FileNotFoundException)
			{
				_parameters = new ApplicationSettings_v3_3_1();
			}
			catch (Exception ex)
			{
				// Any other read or parse error falls back to defaults and returns false, so the
				// caller can tell that the file was not used.
				Trace.WriteLine(ex.Message);
				_parameters = new ApplicationSettings_v3_3_1();
				return false;
			}
			return true;
		}

		public object GetSetting(string strSettingName)
		{
			try
			{
				// Looks up a public property of this class by its exact name, such as
				// "ProjectFolder". For an unknown name GetProperty returns null, and the exception
				// that follows makes the method return null.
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
			// The getter returns a new array and the setter copies into a new list, so callers
			// never share the stored list.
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
			get { return (Font)_parameters.DataEditorFont; }
			// Each access converts between Font and the serializable wrapper.
			set { _parameters.DataEditorFont = (SerializableFont)value; }
		}

		public bool ShowBuildWindow
		{
			get { return _parameters.ShowBuildWindow; }
			set { _parameters.ShowBuildWindow = value; }
		}

		public bool ShowSortedDeviations
		{
			get { return _parameters.ShowSortedDeviations; }
			set { _parameters.ShowSortedDeviations = value; }
		}

		public bool TabulateAllSolutions
		{
			get { return _parameters.TabulateAllSolutions; }
			set { _parameters.TabulateAllSolutions = value; }
		}

		public bool WriteGroupMeans
		{
			// The Write* properties map to the shorter field names that are stored in the XML.
			get { return _parameters.GroupMeans; }
			set { _parameters.GroupMeans = value; }
		}

		public bool WriteGroupMembership
		{
			get { return _parameters.GroupMembership; }
			set { _parameters.GroupMembership = value; }
		}

		public bool WriteEnsemble
		{
			get { return _parameters.Ensemble; }
			set { _parameters.Ensemble = value; }
		}

		public bool WriteLog
		{
			get { return _parameters.Log; }
			set { _parameters.Log = value; }
		}
	}
}
