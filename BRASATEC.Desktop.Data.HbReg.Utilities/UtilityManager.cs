/*
 * Manages utility archives, which are stored as .util files in a Utilities subfolder of the
 * project folder. A label becomes a file path by adding that folder and the extension. The listing
 * includes only files whose embedded projectid.xml names the current project, compared
 * case-insensitively. Parsed records are cached by full path and shared by ArchiveList,
 * DoesArchiveExist and GetArchiveInfo. RemoveArchive and RenameArchive raise UtilitiesChanged
 * themselves, but after CreateArchive the caller must call UpdateStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Files.Archive;
using BRASATEC.Data.XmlSerializers.Core;

namespace BRASATEC.Desktop.Data.HbReg.Utilities
{
	public class UtilityManager : IUtilityManager
	{
		private string strProject = string.Empty;

		public UtilityManager(string strProject, string strFolder, IVariableInfo varinfo)
		{
			this.strProject = strProject;
			this.WorkingFolder = Path.Combine(strFolder, "Utilities");
			if (!Directory.Exists(WorkingFolder)) Directory.CreateDirectory(WorkingFolder);
			// Exports default to the project folder itself, not to the Utilities subfolder.
			CurrentExportFolder = strFolder;
		}

		private void CreateUtilityFolder()
		{
			if (!Directory.Exists(WorkingFolder)) Directory.CreateDirectory(WorkingFolder);
		}

		/// <summary>
		/// Turns a label into a full path; for example, "Pump" becomes Pump.util inside the working
		/// folder.
		/// </summary>
		private string GetFileName(string strArchive)
		{
			return Path.Combine(WorkingFolder, strArchive) + ".util";
		}

		/// <summary>
		/// Keyed by full file path; an entry is added the first time a file is read and is never
		/// removed here.
		/// </summary>
		private Dictionary<string, UtilityArchiveInfo> dicInfoCache = new Dictionary<string, UtilityArchiveInfo>();

		public event EventHandler UtilitiesChanged;

		public string WorkingFolder
		{
			get;
			private set;
		}

		public string UtilityFileFilter
		{
			get
			{
				return "*.util";
			}
		}

		public string DefaultProjectIDFile
		{
			get
			{
				return "projectid.xml";
			}
		}

		public string DefaultSettingsFile
		{
			get
			{
				return "settings.xml";
			}
		}

		public IEnumerable<string> ArchiveList
		{
			get
			{
				CreateUtilityFolder();

				var l = new List<string>();

				foreach (string f in Directory.GetFiles(WorkingFolder, UtilityFileFilter))
				{
					// An archive that cannot be read or parsed is quietly left out of the list.
					try
					{
						if (!dicInfoCache.ContainsKey(f)) dicInfoCache[f] = UtilityArchiveInfo.FromString(BRASATECArchive.ExtractFileContents(f, DefaultProjectIDFile));
						if (String.Compare(dicInfoCache[f].Project, this.strProject, true) == 0)
						{
							l.Add(Path.GetFileNameWithoutExtension(f));
						}
					}
					catch
					{
						
					}
					
				}

				return l;
			}
		}

		public void UpdateStatus()
		{
			if (this.UtilitiesChanged != null) UtilitiesChanged(this, EventArgs.Empty);
		}

		public string RequestUniqueArchiveLabel(string strCandidate)
		{
			var uniquemgr = new UniqueLabelManager(false, true, null);
			// Only the names listed for this project are marked as taken, so a name used by
			// another project's archive is not avoided.
			uniquemgr.AddRange(ArchiveList, true);
			return uniquemgr.Uniqueify(strCandidate, false);
		}

		public BRASATECArchive CreateArchive(string strArchive)
		{
			CreateUtilityFolder();
			return BRASATECArchive.Create(GetFileName(strArchive));
		}

		public BRASATECArchive OpenArchive(string strArchive)
		{
			string strFile = GetFileName(strArchive);
			// A missing file throws, but a file that exists and fails to open returns null.
			if (!File.Exists(strFile)) throw new FileNotFoundException(String.Format("The file '{0}' could not be found.  It may have been deleted.", strFile));
			try
			{
				return BRASATECArchive.Open(strFile);
			}
			catch
			{
				return null;
			}
		}

		public void RemoveArchive(string strArchive)
		{
			string strFile = GetFileName(strArchive);
			if (!File.Exists(strFile)) throw new FileNotFoundException(String.Format("The file '{0}' could not be found.  It may have been deleted.", strFile));
			try
			{
				File.Delete(strFile);
			}
			catch
			{
				
			}
			if (this.UtilitiesChanged != null) UtilitiesChanged(this, EventArgs.Empty);
		}

		public bool RenameArchive(string strOldArchive, string strNewArchive)
		{
			strOldArchive = GetFileName(strOldArchive);
			strNewArchive = GetFileName(strNewArchive);
			if (!File.Exists(strOldArchive)) throw new FileNotFoundException(String.Format("The file '{0}' could not be found.  It may have been deleted.", strOldArchive));
			// Refuses to overwrite an existing target. Otherwise it copies and then deletes the
			// old file, so if the delete fails, both files remain and true is still returned.
			if (File.Exists(strNewArchive)) return false;
			File.Copy(strOldArchive, strNewArchive, true);
			try
			{
				File.Delete(strOldArchive);
			}
			catch
			{
				
			}
			if (this.UtilitiesChanged != null) UtilitiesChanged(this, EventArgs.Empty);
			return true;
		}

		public bool DoesArchiveExist(string strArchive)
		{
			// Matches case-sensitively and only among this project's archives, so a file that
			// belongs to another project reports false.
			return ArchiveList.Contains(strArchive);
		}

		public UtilityArchiveInfo GetArchiveInfo(string strArchive)
		{
			try
			{
				string strFile = GetFileName(strArchive);
				// Unlike ArchiveList, this does not check the project, so the info of any
				// project's archive can be read.
				if (!dicInfoCache.ContainsKey(strFile))
				{
					if (File.Exists(strFile))
					{
						dicInfoCache[strFile] = UtilityArchiveInfo.FromString(BRASATECArchive.ExtractFileContents(strFile, DefaultProjectIDFile));
					}
					else throw new FileNotFoundException();
				}
				return dicInfoCache[strFile];
			}
			catch
			{
				return null;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public string CurrentExportFolder
		{
			get;
			set;
		}

		public string GetArchiveSettings(string strArchive)
		{
			try
			{
				string strFile = GetFileName(strArchive);
				// Returns the raw settings.xml text, or null if the file is missing or extraction
				// fails.
				if (File.Exists(strFile)) return BRASATECArchive.ExtractFileContents(strFile, DefaultSettingsFile);
				else return null;
			}
			catch
			{
				return null;
			}
		}

	}
}
