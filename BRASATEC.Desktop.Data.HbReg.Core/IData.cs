/*
 * Chooses a data file by path, summarizes it while reporting status, and opens it as an IDataFile
 * for reading.
 */
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public interface IData
	{
		string FileFilter { get; }

		string GetDataFile();
		bool SetDataFile(string strDataFile);

		string GetSummary(IStatus status);
		string GetDataFileString();

		IDataFile OpenDataFile();
	}
}
