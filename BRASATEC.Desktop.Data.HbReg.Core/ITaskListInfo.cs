/*
 * Indexed list of labelled tasks, each with an include flag, that can be built, edited and
 * summarized with or without a header.
 */
namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public interface ITaskListInfo
	{
		int GetTaskCount();
		int GetIncludedTaskCount();

		string GetTaskLabel(int iTask);
		bool SetTaskLabel(int iTask, string strLabel);

		bool GetIncludeTask(int iTask);
		bool SetIncludeTask(int iTask, bool bInclude);

		bool BuildTaskList();

		bool AddTask(string strLabel, bool bInclude);
		bool RemoveTask(int iTask);

		string GetSummary(bool bIncludeHeader);
	}
}
