/*
 * Describes a project's choice-data source and turns it into respondents for analysis and into a
 * text summary. SetDataFile records the path and, for legacy choice or single CSV files that
 * exist, reads the none option and response type from the file. OpenDataFile creates the reader
 * matching DataFileType, ReadNextRespondent pulls respondents from it until it returns null, and
 * CloseDataFile disposes it, so calls must follow the order open, read, close. The Set methods
 * mark the object dirty, and the public settable properties, including CultureName and
 * TaskInfoList, form its XML form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Files.Readers.Cbc;
using BRASATEC.Files.Readers.Cbc.DualCsv;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Cbc.SingleCsv;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    /// <summary>The choice data of a project: its file(s), format, none option, response type and task list.</summary>
    public class CBCData : ICBCData, ISupportDirtyEvents, ISupportErrorQueries, IRequireApplicationSettings
    {
        /// <summary>
        /// TaskInfoList and TaskListInfo both expose this one instance, so assigning TaskInfoList
        /// replaces its contents in place and anyone holding TaskListInfo sees the change.
        /// </summary>
        private readonly CbcChoiceTaskListItemList _tasks = new CbcChoiceTaskListItemList();
        /// <summary>
        /// Holds a reader between OpenDataFile and CloseDataFile and is null otherwise, in which
        /// case ReadNextRespondent returns null.
        /// </summary>
        private ICbcRespondentReader _reader;

        public event EventHandler DataFileChanged;
        public event DirtyEventHandler DirtyChanged;

        public DataFileTypes DataFileType { get; set; }
        public string DataFile { get; set; } = string.Empty;
        public string RespondentFile { get; set; } = string.Empty;
        public CbcChoiceTaskResponseType ResponseType { get; set; }
        public CbcChoiceTaskNoneOption NoneType { get; set; }

        /// <summary>The task list as an array (XML form); the same items as <see cref="TaskListInfo"/>.</summary>
        public CbcChoiceTaskListItem[] TaskInfoList
        {
            get => _tasks.ToArray();
            set
            {
                _tasks.Clear();
                _tasks.AddRange(value ?? new CbcChoiceTaskListItem[0]);
            }
        }

        /// <summary>Name of the culture CSV data are written in.</summary>
        public string CultureName
        {
            get => CurrentCulture?.Name;
            // Null clears the culture so that Culture falls back to the next source; a name that
            // CultureInfo.GetCultureInfo does not know throws CultureNotFoundException.
            set => CurrentCulture = value == null ? null : CultureInfo.GetCultureInfo(value);
        }

        [XmlIgnore]
        public ICbcChoiceTaskListItemList TaskListInfo => _tasks;

        [XmlIgnore]
        public CultureInfo CurrentCulture { get; set; }

        [XmlIgnore]
        public IApplicationSettings ApplicationSettings { get; set; }

        [XmlIgnore]
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Falls back from the project's culture to the application settings' culture and then to
        /// the current thread's culture, so CSV reading and the summary header always get a
        /// culture.
        /// </summary>
        private CultureInfo Culture => CurrentCulture ?? ApplicationSettings?.CurrentCulture ?? CultureInfo.CurrentCulture;

        public void SetFileType(DataFileTypes type)
        {
            DataFileType = type;
            SetDirty();
        }

        /// <summary>Sets the data file; for CHO and single CSV data the none option and response type are read from it.</summary>
        public void SetDataFile(string file)
        {
            DataFile = file;
            // The file is inspected only if DataFileType is already set, so SetFileType must be
            // called before SetDataFile. Only the first respondent is read; its none flag is cast
            // directly to the enum, so 0, 1 and 2 become NoNone, NoneOn and DualResponseNone.
            if (File.Exists(file) && DataFileType == DataFileTypes.LegacyCho)
            {
                using (var reader = new LegacyChoiceFileReader(file))
                {
                    reader.ReadNextRespondent();
                    NoneType = (CbcChoiceTaskNoneOption)reader.NoneFlag;
                    // A .chs extension, matched case-insensitively (for example "data.CHS"), means
                    // per-concept answers whatever the content. Otherwise a MaxDepth above 1 after
                    // the first respondent means best/worst, and anything else means one choice
                    // per task.
                    ResponseType = string.Equals(Path.GetExtension(file), ".chs", StringComparison.OrdinalIgnoreCase) ? CbcChoiceTaskResponseType.PerConcept
                        : reader.MaxDepth > 1 ? CbcChoiceTaskResponseType.BestWorst : CbcChoiceTaskResponseType.PerTask;
                }
            }
            else if (File.Exists(file) && DataFileType == DataFileTypes.SingleCsv)
            {
                CsvChoiceFile.Inspect(file, Culture, out var none, out var response);
                NoneType = none;
                ResponseType = response;
            }
            // The object is marked dirty and DataFileChanged is raised even when the file is
            // missing or is a dual CSV file, where nothing is read.
            SetDirty();
            DataFileChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetRespondentFile(string file)
        {
            RespondentFile = file;
            SetDirty();
        }

        public void SetNoneOption(CbcChoiceTaskNoneOption none)
        {
            NoneType = none;
            SetDirty();
        }

        public void SetResponseType(CbcChoiceTaskResponseType response)
        {
            ResponseType = response;
            SetDirty();
        }

        public DataFileTypes GetFileType() => DataFileType;
        public string GetDataFile() => DataFile;
        public string GetRespondentFile() => RespondentFile;
        public CbcChoiceTaskNoneOption GetNoneOption() => NoneType;
        public CbcChoiceTaskResponseType GetResponseType() => ResponseType;

        public string GetDataFileString()
        {
            switch (DataFileType)
            {
                case DataFileTypes.LegacyCho:
                    return $"Data file: {DataFile}\nFormat: legacy choice file";
                case DataFileTypes.SingleCsv:
                    return $"Data file: {DataFile}\nFormat: single CSV file ({Culture.Name})";
                default:
                    // Any type other than the two above is treated as dual CSV, both here and in
                    // OpenDataFile.
                    return $"Design file: {DataFile}\nResponse file: {RespondentFile}\nFormat: dual CSV files ({Culture.Name})";
            }
        }

        public void OpenDataFile()
        {
            // Closing first lets a reopen start again from the first respondent without leaving
            // the previous reader undisposed.
            CloseDataFile();
            switch (DataFileType)
            {
                case DataFileTypes.LegacyCho:
                    _reader = new LegacyChoiceFileReader(DataFile);
                    break;
                case DataFileTypes.SingleCsv:
                    _reader = new CsvChoiceFile(DataFile, Culture);
                    break;
                default:
                    // Only the dual CSV reader receives NoneType and ResponseType; the other
                    // readers get only the path and, for CSV, the culture.
                    _reader = new DualCsvChoiceFile(DataFile, RespondentFile, Culture, NoneType, ResponseType);
                    break;
            }
        }

        public CbcRespondent ReadNextRespondent() => _reader?.ReadNextRespondent();

        public void CloseDataFile()
        {
            _reader?.Dispose();
            _reader = null;
        }

        /// <summary>Counts of respondents, tasks and none choices, and how often each level was shown and chosen.</summary>
        public string GetSummary(CancellationToken cancellationToken)
        {
            // For each 0-based attribute, shown and chosen map a level number to a count. The
            // lists grow as needed, so there are as many entries as the largest NumAttributes
            // seen.
            int respondents = 0, tasks = 0, noneChosen = 0;
            var shown = new List<Dictionary<int, int>>();
            var chosen = new List<Dictionary<int, int>>();
            OpenDataFile();
            try
            {
                for (var r = ReadNextRespondent(); r != null; r = ReadNextRespondent())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    respondents++;
                    foreach (var t in r.Tasks)
                    {
                        tasks++;
                        // A task counts only when something was chosen and the choice is either
                        // the none concept or a dual-response "none". For example, Best 3 with
                        // NoneConceptIndex 3 counts, and Best -1 never counts.
                        noneChosen += t.Best >= 0 && (t.Best == t.NoneConceptIndex || t.DualNone) ? 1 : 0;
                        for (int c = 0; c < t.NumConcepts; c++)
                        {
                            for (int a = 0; a < t.NumAttributes; a++)
                            {
                                while (shown.Count <= a)
                                {
                                    shown.Add(new Dictionary<int, int>());
                                    chosen.Add(new Dictionary<int, int>());
                                }
                                // The cast truncates toward zero, so a linear value of 2.7 is
                                // counted under level 2. Level 0 (not shown) is counted here but
                                // skipped when the summary is printed.
                                int level = (int)t.Concepts[c][a];
                                shown[a][level] = shown[a].TryGetValue(level, out int n) ? n + 1 : 1;
                                // Best -1 matches no concept, so a task without a choice adds only
                                // to the shown counts.
                                if (c == t.Best)
                                {
                                    chosen[a][level] = chosen[a].TryGetValue(level, out int m) ? m + 1 : 1;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The finally block closes the reader even when cancellation throws
                // OperationCanceledException partway through the file.
                CloseDataFile();
            }
            var sb = new StringBuilder(GetDataFileString()).Append("\n\n");
            sb.AppendFormat("Respondents: {0}\nTasks: {1}\nTasks where 'None' was chosen: {2}\n", respondents, tasks, noneChosen);
            for (int a = 0; a < shown.Count; a++)
            {
                sb.AppendFormat("\nAttribute {0}\n  Level     Shown    Chosen\n", a + 1);
                // Levels are printed in ascending order. Any level with a chosen count was also
                // counted as shown, so iterating the shown keys covers every chosen level, and a
                // missing chosen entry prints as 0.
                foreach (var level in shown[a].Keys.Where(l => l != 0).OrderBy(l => l))
                {
                    sb.AppendFormat("  {0,-8}{1,7}{2,10}\n", level, shown[a][level], chosen[a].TryGetValue(level, out int m) ? m : 0);
                }
            }
            return sb.ToString();
        }

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> arguments = null)
        {
            var list = new ErrorQueryResultList();
            if (!File.Exists(DataFile))
            {
                list.Add(ErrorQueryResultType.Error, $"Error: The data file '{DataFile}' does not exist.");
            }
            if (DataFileType == DataFileTypes.DualCsv && !File.Exists(RespondentFile))
            {
                list.Add(ErrorQueryResultType.Error, $"Error: The response file '{RespondentFile}' does not exist.");
            }
            // The else-if means an empty filter gives only the rebuild message, never both errors.
            if (_tasks.Count == 0)
            {
                list.Add(ErrorQueryResultType.Error, "Error: The task filter is empty. Please rebuild the task filter.");
            }
            else if (!_tasks.Any(t => t.IncludeTask))
            {
                list.Add(ErrorQueryResultType.Error, "Error: Every task is excluded in the task filter.");
            }
            return list;
        }

        /// <summary>
        /// Each task item is copied, so toggling IncludeTask on the clone leaves the original
        /// unchanged. The culture and settings objects are shared, and event handlers, IsDirty and
        /// any open reader are not carried over.
        /// </summary>
        public CBCData Clone() => new CBCData
        {
            DataFileType = DataFileType,
            DataFile = DataFile,
            RespondentFile = RespondentFile,
            ResponseType = ResponseType,
            NoneType = NoneType,
            TaskInfoList = TaskInfoList.Select(t => new CbcChoiceTaskListItem(t.TaskLabel, t.TaskType, t.IncludeTask)).ToArray(),
            CurrentCulture = CurrentCulture,
            ApplicationSettings = ApplicationSettings
        };

        public void SetDirty()
        {
            IsDirty = true;
            DirtyChanged?.Invoke(this, DirtyEventArgs.Dirty);
        }

        public void ClearDirty()
        {
            IsDirty = false;
            DirtyChanged?.Invoke(this, DirtyEventArgs.NotDirty);
        }
    }
}
