/*
 * Reads a CSV data file in which each row holds a respondent ID followed by numeric variable
 * values. Consecutive rows with the same ID are grouped into one Respondent, and those rows become
 * its tasks. OpenFile first probes the first row to decide whether it is a header, then keeps a
 * CSV reader open. ReadNextRespondent is called repeatedly until it returns false, carrying one
 * row of lookahead between calls. The static helpers each open their own DataFile, scan it to the
 * end and dispose it, producing a text summary, a per-variable category table or a default task
 * list.
 */
using BRASATEC.Files.Readers.Csv;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Data.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
    public class DataFile : IDataFile, IDisposable
    {
        #region Nested classes
        #region DataFileException class
        /// <summary>
        /// Internal error that carries whether ReadNextRespondent should add the reader's line
        /// number to its message.
        /// </summary>
        private class DataFileException : Exception
        {
            public bool ShowLineNumber { get; private set; }

            public DataFileException(string strError, bool bShowLineNumber)
                : base(strError)
            {
                ShowLineNumber = bShowLineNumber;
            }
        }
        #endregion DataFileException class

        #region HBRegDataFileLine class
        /// <summary>
        /// One parsed CSV row: the first cell is the respondent ID and every later cell is a
        /// double.
        /// </summary>
        private class HBRegDataFileLine
        {
            public string Respondent { get; private set; }

            public double[] Variables;

            public static DataFile.HBRegDataFileLine Create(string[] astrTokens, CultureInfo locale)
            {
                // A null token array yields null rather than an exception.
                if (astrTokens == null)
                    return null;

                // This is thrown outside the try below, so its message reaches the caller
                // unchanged.
                if (astrTokens.Length < 2)
                    throw new Exception("There are not enough tokens to create a task.");

                var ret = new HBRegDataFileLine();

                try
                {
                    int i = 0;

                    // Example with tokens "17","1","","2.5": Respondent is "17" and Variables is
                    // [1, MissingValue, 2.5].
                    ret.Respondent = astrTokens[i++];

                    ret.Variables = new double[astrTokens.Length - 1];

                    for (int j = 0; j < astrTokens.Length - 1; j++)
                    {
                        // Blank or whitespace cells become MissingValue. Other cells are parsed
                        // with the file's locale, so a comma decimal separator works under a
                        // locale that uses one.
                        if (!String.IsNullOrWhiteSpace(astrTokens[i]))
                            ret.Variables[j] = Convert.ToDouble(astrTokens[i], locale);
                        else
                            ret.Variables[j] = DataFile.MissingValue;

                        i++;
                    }

                    if (i != astrTokens.Length)
                        throw new Exception();
                }
                catch
                {
                    // Any parse failure is replaced by this generic message; ReadNextRespondent
                    // later adds the file name and line.
                    throw new Exception("There was an error parsing a line.");
                }

                return ret;
            }
        }
        #endregion HBRegDataFileLine class
        #endregion Nested classes

        #region Fields and properties
        /// <summary>
        /// Marks a blank cell. The scanners below compare against it with == and skip such values.
        /// </summary>
        public const double MissingValue = double.Epsilon;

        private string strFileName = string.Empty;
        private CsvFileReader filCSV = null;
        private CultureInfo locale;
        /// <summary>
        /// The lookahead row: the first row of the next respondent, read while finishing the
        /// previous one and consumed on the next call.
        /// </summary>
        private string[] astrLastLine;
        /// <summary>
        /// IDs already returned, used to reject an ID that appears again in a later, non-adjacent
        /// group.
        /// </summary>
        private readonly List<string> lstRespIDs = new List<string>();
        private bool bHasHeader = false;

        /// <summary>
        /// Raised in OpenFile and lowered in Dispose. HBRegData skips its file-lock warning while
        /// this count is above zero.
        /// </summary>
        internal static int ActiveReaderCount = 0;
        #endregion Fields and properties

        #region Methods
        protected DataFile() { }

        public static DataFile OpenFile(string strFileName, CultureInfo locale)
        {
            try
            {
                // A missing file throws a plain Exception, which the IOException handler below
                // does not rewrap.
                if (!System.IO.File.Exists(strFileName))
                    throw new Exception(String.Format("The file '{0}' does not exist.", strFileName));

                DataFile dat = new DataFile()
                {
                    strFileName = strFileName,
                    locale = locale,
                };

                // The header probe opens and closes its own reader before the main reader is
                // created, so the file is opened twice.
                dat.bHasHeader = TestForHeader(strFileName, locale);
                dat.filCSV = new CsvFileReader(strFileName, dat.bHasHeader, locale);
                // Incremented only once the reader is built, so Dispose can lower it again.
                ActiveReaderCount++;

                return dat;
            }
            catch (IOException e)
            {
                // IO failures from either reader are rethrown with a message pointing to another
                // application, with the original kept as the inner exception.
                throw new IOException(
                    String.Format(
                        "The file '{0}' could not be opened.  It may be open in another application.", strFileName),
                    e);
            }
        }

        /// <summary>
        /// After Close, ReadNextRespondent throws because the reader is null.
        /// </summary>
        public void Close()
        {
            filCSV.Dispose();
            filCSV = null;
        }

        public bool ReadNextRespondent(out Respondent resp)
        {
            resp = null;

            if (filCSV == null)
                throw new Exception("The file has not been opened.");

            try
            {
                var lstDesign = new List<HBRegDataFileLine>();

                // Starts the group with the row held back by the previous call.
                if (astrLastLine != null && astrLastLine.Length > 0)
                    lstDesign.Add(HBRegDataFileLine.Create(astrLastLine, locale));

                while (true)
                {
                    astrLastLine = ReadNextLine();

                    // A null or empty record ends the data. astrLastLine is then left null or
                    // empty, so the next call starts with no row, builds no respondent and returns
                    // false.
                    if (astrLastLine == null || astrLastLine.Length == 0)
                        break;

                    var tok = HBRegDataFileLine.Create(astrLastLine, locale);

                    // A row with a different ID closes the current group. That row stays in
                    // astrLastLine and is parsed again on the next call. Example: IDs 5,5,7 give
                    // respondent 5 with two tasks, then respondent 7 on the next call.
                    if (lstDesign.Count >= 1 && lstDesign[0].Respondent != tok.Respondent)
                        break;

                    lstDesign.Add(tok);
                }

                if (lstDesign.Count > 0)
                {
                    resp = Respondent.Create(lstDesign[0].Respondent, ConvertToTaskList(lstDesign));

                    // Only the IDs of groups already returned are checked. Rows 5,7,5 therefore
                    // fail at the second group of 5, while adjacent rows 5,5 form one respondent.
                    if (lstRespIDs.Contains(resp.RespondentID))
                        throw new DataFileException("There is a duplicate respondent number in the data file.  Respondent numbers should be unique.", true);

                    lstRespIDs.Add(resp.RespondentID);
                }
            }
            catch (DataFileException e)
            {
                // Only DataFileExceptions flagged with ShowLineNumber get the reader's line
                // number. The variable-count mismatch from ConvertToTaskList is reported without
                // one.
                if (e.ShowLineNumber)
                    throw new Exception(String.Format("Error in '{0}' on line {1}:\n{2}", strFileName, filCSV.Line, e.Message));
                else
                    throw new Exception("Error in '" + strFileName + "':\n" + e.Message);
            }
            catch (Exception e)
            {
                // Every other failure, including parse errors from HBRegDataFileLine.Create, is
                // rewrapped with the file name and the reader's line.
                throw new Exception(String.Format("Error in '{0}' on line {1}:\n{2}", strFileName, filCSV.Line, e.Message));
            }

            // Returns false only when no rows were left to read.
            return resp != null;
        }

        private List<Respondent.Task> ConvertToTaskList(List<HBRegDataFileLine> lstDesign)
        {
            List<Respondent.Task> lstTasks = new List<Respondent.Task>();
            // All tasks of one respondent must have as many variables as its first row. Different
            // respondents are not compared with each other here.
            int iNumVars = lstDesign[0].Variables.Length;

            for (int i = 0; i < lstDesign.Count; i++)
            {
                if (lstDesign[i].Variables.Length != iNumVars)
                    throw new DataFileException(
                        String.Format("The number of variables for each task of respondent {0} is not equal.", lstDesign[0].Respondent),
                        false);

                lstTasks.Add(Respondent.Task.Create(lstDesign[i].Variables));
            }

            return lstTasks;
        }

        private string[] ReadNextLine()
        {
            return filCSV.ReadRecord();
        }

        public void Dispose()
        {
            // Only the first Dispose with an open reader lowers the count, and the count never
            // goes below zero.
            if (filCSV != null)
            {
                if (ActiveReaderCount > 0)
                    ActiveReaderCount--;

                filCSV.Dispose();
                filCSV = null;
            }
        }

        #region Static methods
        /// <summary>
        /// Makes one full pass over the file. Each variable starts as categorical, and its category
        /// count is the largest whole, non-negative value seen. The first negative or fractional
        /// value makes the variable continuous for the rest of the scan. Example: a column holding
        /// 1, 3, 2 reports 3 categories, while 1, 2.5 reports continuous.
        /// </summary>
        public static string BuildSummary(string strFile, CultureInfo locale)
        {
            int iNumRep = 0;
            int iNumVars = 0;
            int[] aiNumCategories = null;
            VariableType[] aenumVarTypes = null;
            string[] astrVarLabels = null;
            double dblTotalTasks = 0;

            using (DataFile dat = OpenFile(strFile, locale))
            {
                if (dat.bHasHeader)
                {
                    // The first column label belongs to the respondent ID column, so it is dropped
                    // to line the labels up with Variables.
                    var lst = dat.filCSV.ColumnLabels.ToList();
                    lst.RemoveAt(0);
                    astrVarLabels = lst.ToArray();
                }
                else
                    astrVarLabels = null;

                Respondent resp = null;

                while (dat.ReadNextRespondent(out resp))
                {
                    iNumRep++;

                    // Sizes the tables from the first task of the first respondent read.
                    if (iNumVars == 0)
                    {
                        iNumVars = resp.Tasks[0].Variables.Length;
                        aiNumCategories = new int[iNumVars];
                        aenumVarTypes = new VariableType[iNumVars];
                        for (int i = 0; i < iNumVars; i++)
                            aenumVarTypes[i] = VariableType.Categorical;
                    }

                    dblTotalTasks += resp.Tasks.Length;

                    foreach (var tsk in resp.Tasks)
                        for (int i = 0; i < tsk.Variables.Length; i++)
                        {
                            // Once a variable is continuous, it is not checked again.
                            if (aenumVarTypes[i] == VariableType.Continuous)
                                continue;

                            double dblVal = tsk.Variables[i];

                            if (dblVal == DataFile.MissingValue)
                                continue;

                            // The count is the maximum value, not the number of distinct values: a
                            // column holding only 0 and 4 reports 4 categories.
                            if (dblVal >= 0 && dblVal % 1 == 0)
                                aiNumCategories[i] = Math.Max(aiNumCategories[i], Convert.ToInt32(dblVal));
                            else
                            {
                                aenumVarTypes[i] = VariableType.Continuous;
                                // Continuous variables report zero categories.
                                aiNumCategories[i] = 0;
                                continue;
                            }
                        }
                }
            }

            var sb = new StringBuilder();

            sb.AppendLine("Summary of {0}:", strFile);
            sb.AppendLine("Number of variables: {0}", iNumVars);

            // Per-variable lines appear only when there is a header row and at least one
            // respondent. The shorter of the label and type arrays bounds the loop.
            if (astrVarLabels != null && aenumVarTypes != null)
                for (int i = 0; i < Math.Min(astrVarLabels.Length, aenumVarTypes.Length); i++)
                    if (aenumVarTypes[i] == VariableType.Categorical)
                        sb.AppendLine("  Variable {0} ({1} categories) label: {2}", i + 1, aiNumCategories[i], astrVarLabels[i]);
                    else
                        sb.AppendLine("  Variable {0} (continuous) label: {1}", i + 1, astrVarLabels[i]);

            sb.AppendLine("Number of respondents: {0}", iNumRep);
            // The average is total task rows divided by respondents; for example, 30 rows over 12
            // respondents prints 2.50.
            sb.AppendLine("Total tasks: {0} ({1:F2} per respondent)", dblTotalTasks, dblTotalTasks / iNumRep);

            return sb.ToString();
        }

        /// <summary>
        /// Runs the same scan and classification as BuildSummary but reports Independent or
        /// IndependentContinuous through the ref parameters. With no respondents the category and
        /// type arrays stay null, and without a header the labels are null.
        /// </summary>
        public static void BuildVariableTable(string strFile, CultureInfo locale, ref int[] aiNumCategories, ref HbRegVariableType[] aenumVarTypes, ref string[] astrVarLabels)
        {
            int iNumVars = 0;
            aiNumCategories = null;
            aenumVarTypes = null;

            using (DataFile dat = OpenFile(strFile, locale))
            {
                if (dat.bHasHeader)
                {
                    var lst = dat.filCSV.ColumnLabels.ToList();
                    lst.RemoveAt(0);
                    astrVarLabels = lst.ToArray();
                }
                else
                    astrVarLabels = null;

                Respondent resp = null;

                while (dat.ReadNextRespondent(out resp))
                {
                    if (iNumVars == 0)
                    {
                        iNumVars = resp.Tasks[0].Variables.Length;
                        aiNumCategories = new int[iNumVars];
                        aenumVarTypes = new HbRegVariableType[iNumVars];
                        for (int i = 0; i < iNumVars; i++)
                            aenumVarTypes[i] = HbRegVariableType.Independent;
                    }

                    foreach (var tsk in resp.Tasks)
                        for (int i = 0; i < tsk.Variables.Length; i++)
                        {
                            if (aenumVarTypes[i] == HbRegVariableType.IndependentContinuous)
                                continue;

                            double dblVal = tsk.Variables[i];

                            if (dblVal == DataFile.MissingValue)
                                continue;

                            if (dblVal >= 0 && dblVal % 1 == 0)
                                aiNumCategories[i] = Math.Max(aiNumCategories[i], Convert.ToInt32(dblVal));
                            else
                            {
                                aenumVarTypes[i] = HbRegVariableType.IndependentContinuous;
                                aiNumCategories[i] = 0;
                                continue;
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Makes one pass to find the largest task count among respondents. It returns that many
        /// items, labelled Task1, Task2 and so on, all included. A file with no respondents gives
        /// an empty array.
        /// </summary>
        public static IEnumerable<HBRegData.TaskListItem> BuildTaskList(string strFile, CultureInfo locale)
        {
            HBRegData.TaskListItem[] atli = null;

            using (DataFile dat = OpenFile(strFile, locale))
            {
                int iMaxTasks = 0;
                Respondent resp = null;

                while (dat.ReadNextRespondent(out resp))
                    iMaxTasks = Math.Max(iMaxTasks, resp.Tasks.Length);

                atli = new HBRegData.TaskListItem[iMaxTasks];

                for (int i = 0; i < iMaxTasks; i++)
                {
                    atli[i] = new HBRegData.TaskListItem
                    {
                        TaskLabel = string.Format("Task{0}", i + 1),
                        IncludeTask = true
                    };
                }
            }

            return atli;
        }

        /// <summary>
        /// The first row is a header if any cell after the respondent ID does not parse as a
        /// double. The check uses the current culture, not the locale that is passed in.
        /// </summary>
        private static bool TestForHeader(string strFile, CultureInfo locale)
        {
            // Opened with the header flag set to false, so the first row comes back as a record.
            using (CsvFileReader filCSV = new CsvFileReader(strFile, false, locale))
            {
                string[] astrCols = filCSV.ReadRecord();

                if (astrCols == null)
                    throw new Exception("There was an error attempting to read the header line.");

                // A single column usually means the delimiter did not match the locale's CSV
                // format.
                if (astrCols.Length == 1)
                    throw new Exception(
                        "A single column was found in the data file.  This may be because the file is corrupt or the preferences are set for another region.  Please check the CSV Data Format setting in Edit|Preferences.");

                // The ID cell is skipped, so a row such as ID,Price,Size counts as a header, while
                // 101,1,2 does not.
                return astrCols.Skip(1).Any(f =>
                    {
                        double dbl;
                        return !double.TryParse(f, out dbl);
                    });
            }
        }
        #endregion Static methods
        #endregion Methods
    }
}
