/*
 * Holds the project's data settings: the CSV data file path and a list of tasks, each with a label
 * and an include flag. File work is handed to the static helpers of DataFile, using the culture
 * from ApplicationSettings. ApplicationSettings must therefore be assigned before GetSummary,
 * OpenDataFile or BuildTaskList is called. Each setter that changes state calls SetDirty, and
 * QueryErrors checks the path, extension, lock state and task selection for display.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;
using System.Collections.Generic;
using BRASATEC.Extensions.File.Core;
using System.Linq;
using System.Text;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
    public class HBRegData : IData, IRequireApplicationSettings, ITaskListInfo, ISupportDirtyEvents, ISupportErrorQueries
    {
        /// <summary>
        /// One task position within each respondent's rows: its display label and whether it takes
        /// part in the analysis.
        /// </summary>
        public class TaskListItem
        {
            public string TaskLabel { get; set; }
            public bool IncludeTask { get; set; }
        }
 
        #region Fields and properties

        public string DataFile { get; set; }
        public TaskListItem[] TaskInfoList
        {
            // ToArray copies only the references, so editing an item taken from the array edits
            // this object's list without marking it dirty.
            get { return _taskInfo.ToArray(); }
            // Replaces the whole list, as XML reading does, without raising DirtyChanged.
            set { _taskInfo =  new List<TaskListItem>(value);}
        }  

        private List<TaskListItem> _taskInfo = new List<TaskListItem>();
        #endregion Fields and properties

        #region Methods
        public HBRegData() { }

        #region IData Members
        public string FileFilter { get { return "Comma-separated values (*.csv)|*.csv"; } }

        public string GetDataFile()
        {
            return DataFile;
        }

        public bool SetDataFile(string strDataFile)
        {
            // The comparison ignores case, so changing only the case of the path neither stores it
            // nor marks the object dirty. The return value is IsDirty, which can already be true
            // from earlier edits.
            if (String.Compare(DataFile, strDataFile, true) != 0)
            {
                DataFile = strDataFile;
                SetDirty();
            }

            return IsDirty;
        }

        /// <summary>
        /// Scans the whole data file on every call.
        /// </summary>
        public string GetSummary(IStatus status)
        {
            return BRASATEC.Desktop.Data.HbReg.Core.DataFile.BuildSummary(DataFile, ApplicationSettings.CurrentCulture);
        }

        public string GetDataFileString()
        {
            return string.Format("Data File: {0}", DataFile);
        }

        public IDataFile OpenDataFile()
        {
            return BRASATEC.Desktop.Data.HbReg.Core.DataFile.OpenFile(DataFile, ApplicationSettings.CurrentCulture);
        }
        #endregion IData Members

        #region IRequireApplicationSettings Members
        [XmlIgnore]
        public IApplicationSettings ApplicationSettings { get; set; }
        #endregion IRequireApplicationSettings Members

        #region ITaskListInfo Members

        public int GetTaskCount()
        {
            return this._taskInfo.Count;
        }

        /// <summary>
        /// Counts the items whose IncludeTask is true.
        /// </summary>
        public int GetIncludedTaskCount()
        {
            int iCount = 0;

            foreach (TaskListItem tli in this._taskInfo)
                iCount += tli.IncludeTask ? 1 : 0;

            return iCount;
        }

        public string GetTaskLabel(int iTask)
        {
            if (iTask < 0 || iTask >= this._taskInfo.Count)
                throw new ArgumentException();

            return this._taskInfo[iTask].TaskLabel;
        }

        public bool SetTaskLabel(int iTask, string strLabel)
        {
            if (iTask < 0 || iTask >= this._taskInfo.Count)
                throw new ArgumentException();

            // Labels are stored trimmed, so " Task1 " matches a stored "Task1" and does not mark
            // the object dirty.
            if (this._taskInfo[iTask].TaskLabel != strLabel.Trim())
            {
                this._taskInfo[iTask].TaskLabel = strLabel.Trim();
                this.SetDirty();
            }

            return IsDirty;
        }

        public bool GetIncludeTask(int iTask)
        {
            if (iTask < 0 || iTask >= this._taskInfo.Count)
                throw new ArgumentException();

            return this._taskInfo[iTask].IncludeTask;
        }

        public bool SetIncludeTask(int iTask, bool bInclude)
        {
            if (iTask < 0 || iTask >= this._taskInfo.Count)
                throw new ArgumentException();

            if (this._taskInfo[iTask].IncludeTask != bInclude)
            {
                this._taskInfo[iTask].IncludeTask = bInclude;
                this.SetDirty();
            }

            return IsDirty;
        }

        /// <summary>
        /// Throws if the file is missing. Otherwise it replaces every label and include flag with
        /// the defaults Task1..TaskN, where N is the longest respondent's task count.
        /// </summary>
        public bool BuildTaskList()
        {
            if (!File.Exists(DataFile))
                throw new Exception("The data file '" + DataFile + "' does not exist.");

            var atli = BRASATEC.Desktop.Data.HbReg.Core.DataFile.BuildTaskList(DataFile, ApplicationSettings.CurrentCulture).ToArray();

            // A file with no respondents leaves the current list and the dirty state untouched.
            if (atli.Length != 0)
            {
                this._taskInfo.Clear();
                this._taskInfo.AddRange(atli);
                SetDirty();
            }

            return IsDirty;
        }

        public bool AddTask(string strLabel, bool bInclude)
        {
            this._taskInfo.Add(new TaskListItem { TaskLabel = strLabel, IncludeTask = bInclude });
            this.SetDirty();
            return IsDirty;
        }

        public bool RemoveTask(int iTask)
        {
            if (iTask < 0 || iTask >= this._taskInfo.Count)
                throw new ArgumentException();

            this._taskInfo.RemoveAt(iTask);
            this.SetDirty();
            return IsDirty;
        }

        public string GetSummary(bool bIncludeHeader)
        {
            StringBuilder sb = new StringBuilder();

            if (bIncludeHeader)
                sb.Append("Included Tasks: ");

            // Included labels are listed only when at least one task is excluded. Example: with
            // Task1 and Task3 included, Task2 excluded and the header on, the result is "Included
            // Tasks: Task1,Task3". An empty task list gives "All tasks included".
            if (this._taskInfo.Count(t => t.IncludeTask == false) > 0)
                sb.Append(string.Join(",", this._taskInfo.Where(t => t.IncludeTask == true).Select(t => t.TaskLabel)));
            else
                sb.Append("All tasks included");

            return sb.ToString();
        }

        #endregion ITaskListInfo Members

        #region ISupportDirtyEvents Members
        public event DirtyEventHandler DirtyChanged;

        [XmlIgnore]
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Raises DirtyChanged on every call, always with Dirty.
        /// </summary>
        public void SetDirty()
        {
            IsDirty = true;

            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            IsDirty = false;
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }
        #endregion ISupportDirtyEvents Members

        #region ISupportErrorQueries Members
        /// <summary>
        /// The file checks stop at the first one that fails, while the task checks run
        /// independently, so at most two entries are returned.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> states = null)
        {
            ErrorQueryResultList erql = new ErrorQueryResultList();
            int iNumTasks = GetTaskCount();
            int iNumIncludedTasks = GetIncludedTaskCount();

            // A null path passes this test, then fails File.Exists, which returns false for null,
            // and is reported as missing. The lock probe runs only while no reader opened by
            // DataFile.OpenFile is active, so such a reader never triggers the warning.
            if (DataFile == string.Empty)
                erql.Add(ErrorQueryResultType.Error, "Error: No data file has been specified.");
            else if (!System.IO.File.Exists(DataFile))
                erql.Add(ErrorQueryResultType.Error, "Error: The data file does not exist.");
            else if (BRASATEC.Desktop.Data.HbReg.Core.DataFile.ActiveReaderCount == 0 && FileLockStatus.IsFileOpen(DataFile, true))
                erql.Add(ErrorQueryResultType.Warning, "The data file '" + DataFile + "' is open in another application.");
            else
            {
                // For "data.CSV" this gives "*.CSV", which is matched case-insensitively below.
                string strExt = "*" + System.IO.Path.GetExtension(DataFile);

                // The filter alternates descriptions and patterns, so the current filter splits
                // into two entries and the patterns sit at the odd indexes.
                string[] astr = FileFilter.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                if (astr.Length % 2 == 1)
                    throw new Exception("The file filter could not be parsed correctly.");

                List<string> lstExt = new List<string>();

                // A pattern entry may list several extensions separated by semicolons.
                for (int i = 1; i < astr.Length; i += 2)
                    lstExt.AddRange(astr[i].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));

                bool bExtOk = false;

                foreach (string str in lstExt)
                    if (String.Compare(str.Trim(), strExt, true) == 0)
                    {
                        bExtOk = true;
                        break;
                    }

                if (!bExtOk)
                    erql.Add(ErrorQueryResultType.Error, "Error: The data file requires one of the following extensions: " + String.Join("; ", lstExt.ToArray()));
            }

            // The task checks do not depend on the file checks. An empty list is reported instead
            // of the all-excluded case.
            if (iNumTasks == 0)
                erql.Add(ErrorQueryResultType.Error, "Error: There are no defined tasks.");
            else if (iNumIncludedTasks == 0)
                erql.Add(ErrorQueryResultType.Error, "Error: All tasks have been excluded from analysis.");

            return erql;
        }
        #endregion
        #endregion Methods
    }
}
