/*
 * Defines the operations for a project's utility archives: listing, naming, creating, opening,
 * renaming and removing them, and reading their stored info and settings. Implementers signal
 * changes through UtilitiesChanged.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Files.Archive;


namespace BRASATEC.Desktop.Data.HbReg.Utilities
{
	public interface IUtilityManager
	{
		event EventHandler UtilitiesChanged;
		string WorkingFolder { get; }

		string UtilityFileFilter { get; }

		string DefaultProjectIDFile { get; }
		string DefaultSettingsFile { get; }

		IEnumerable<string> ArchiveList { get; }

		string CurrentExportFolder { get; set; }

		void UpdateStatus();


		/// <summary>
		/// Returns a label based on the candidate that does not clash with the names of existing
		/// archives.
		/// </summary>
		string RequestUniqueArchiveLabel(string strCandidate);

		BRASATECArchive CreateArchive(string strArchive);

		BRASATECArchive OpenArchive(string strArchive);

		void RemoveArchive(string strArchive);

		bool DoesArchiveExist(string strArchive);

		bool RenameArchive(string strOldArchive, string strNewArchive);

		UtilityArchiveInfo GetArchiveInfo(string strArchive);

		string GetArchiveSettings(string strArchive);
	}
}
