/*
 * Loads a rectangular CSV of cases into memory, one ClusterCase per row, with the ID in the first
 * column and numeric variables after it, and detects an optional header row. The loaded cases can
 * then be cut down to selected variables (FilterVariables), turned into per-variable z-scores
 * (Standardize) or shifted to a zero mean within each case (Center). These edit _cases in place or
 * replace it, so each later call sees the result of the earlier ones. Each long step reports
 * progress to an optional IStatus and returns false on cancel. Save writes the current state back
 * as CSV, and the Analyze methods build text summaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    public class ClusterDataFile
    {
        public string FileName { get; } = string.Empty;

        /// <summary>
        /// True only when the first row was read as a header, or, after FilterVariables, while any
        /// label is still kept.
        /// </summary>
        public Boolean HasLabels
        {
            get { return _labels.Count > 0; }
        }

        private List<String> _labels = new List<string>();

        private List<ClusterCase> _cases = new List<ClusterCase>();

        public int NumVariables
        {
            // Taken from the first case, which stands for all of them: the constructor rejects
            // rows of other widths, and FilterVariables applies the same filter to every case.
            get
            { 
                if( _cases.Count == 0 ) { return 0; }
                return _cases[0].NumVariables;
            }
        }

        public int NumCases
        {
            get { return _cases.Count; }
        }

        /// <summary>
        /// Returns a copy of the header labels, or, when there are none, numbered names; three
        /// variables give Variable1, Variable2, Variable3.
        /// </summary>
        public string[] VariableLabels
        {
            get
            {
                if (_labels.Count > 0)
                {
                    return _labels.ToArray();
                }
                var labels = new string[NumVariables];
                for (int i = 0; i < NumVariables; i++)
                {
                    labels[i] = string.Format("Variable{0}", i + 1);
                }
                return labels;
            }
        }

        public String CaseColumnLabel { get; } = "Case";

        /// <summary>
        /// IDs in case order, already trimmed by the constructor.
        /// </summary>
        public String[] CaseIDs { get => _cases.Select(c => c.ID).ToArray(); }

        public ClusterCase this[int iCase] { get => _cases[iCase]; }

        /// <summary>
        /// Reads every record first, then decides whether row 0 is a header and parses the rest;
        /// the first row's column count sets the width every other row must match.
        /// </summary>
        private ClusterDataFile(CsvFileReader filCSV, string fileName)
        {
            FileName = fileName;
            var recs = new List<string[]>();
            // The reader is closed once every record is read, so the file is not held open.
            using (filCSV)
            {
                var r = filCSV.ReadRecord();
                do
                {
                    recs.Add(r);
                    r = filCSV.ReadRecord();
                }
                while (r != null);
            }
            var data = recs.ToArray();

            var rows = data.Length;
            var cols = data[0].Length;
            var locale = filCSV.Locale;
            var hasLabels = false;
            // The first row counts as a header if any non-blank cell after the case ID fails to parse
            // as a number, as in GetVariableLabels; blank cells alone do not make it one.
            foreach (var strNum in data[0].Skip(1))
            {
                if (strNum.Trim().Length > 0 && !double.TryParse(strNum, NumberStyles.Number, locale, out double num))
                {
                    hasLabels = true;
                    break;
                }
            }
            if (hasLabels)
            {
                // The first header cell names the ID column and the rest become variable labels,
                // so there are cols - 1 labels.
                CaseColumnLabel = data[0][0];
                for (int c = 1; c < data[0].Length; c++)
                {
                    _labels.Add(data[0][c]);
                }
            }
            // Data starts at row 1 when a header was found; messages use iRow + 1, the 1-based row
            // in the file counting the header.
            for (int iRow = (hasLabels ? 1 : 0); iRow < rows; iRow++)
            {
                try
                {
                    if (cols != data[iRow].Length)
                    {
                        throw new Exception(string.Format("On row {0}, {1} columns were expected but {2} were found.  Data files must be rectangular.", iRow + 1, cols, data[iRow].Length));
                    }
                    // Column 0 holds the case ID, so a row of 5 columns gives 4 variables.
                    var vars = new double[cols - 1];
                    for (int iCol = 1; iCol < cols; iCol++)
                    {
                        // A blank or whitespace-only cell is stored as NaN, which Standardize and
                        // Center skip as missing.
                        if(data[iRow][iCol].Trim().Length  == 0)
                        {
                            vars[iCol - 1] = Double.NaN;
                        }
                        else
                        {
                            // Parsed with the reader's culture, so the decimal separator must
                            // match that culture.
                            vars[iCol - 1] = double.Parse(data[iRow][iCol], locale);
                        }
                    }
                    _cases.Add(ClusterCase.Create(data[iRow][0].Trim(),vars));
                }
                catch
                {
                    // Any failure in a row, whether the column-count check above or a parse error,
                    // reaches the caller as this generic error naming the row.
                    throw new Exception(string.Format("A read error occurred on row {0}.", iRow + 1));
                }
            }
        }

        /// <summary>
        /// Opens the file with the given culture and hands the reader to the private constructor,
        /// which disposes it.
        /// </summary>
        public ClusterDataFile(string fileName,CultureInfo locale) : this(new CsvFileReader(fileName,false,locale),fileName) {}

        /// <summary>
        /// variableFilters is indexed by variable position and needs at least NumVariables entries.
        /// The same Include flags apply to the labels and to every case, and at most MaxVariables
        /// are kept, so 1200 included variables yield the first 1000.
        /// </summary>
        public bool FilterVariables(IList<VariableFilter> variableFilters, IStatus status )
        {
            if (HasLabels)
            {
                var filteredLabels = new List<string>();
                for (int iVar = 0; iVar < NumVariables; iVar++)
                {
                    if (variableFilters[iVar].Include)
                    {
                        filteredLabels.Add(_labels[iVar]);
                    }
                    if (filteredLabels.Count >= ClusterLimits_v3_0_0.MaxVariables) { break; }
                }
                _labels = filteredLabels;
            }
            // Cases are rebuilt into a new list and _cases is replaced only at the end, so a
            // cancel leaves the case values unchanged even though the labels were already replaced
            // above.
            var filteredCases = new List<ClusterCase>();
            foreach (var oneCase in _cases)
            {
                var filteredVariables = new List<double>();
                for (int iVar = 0; iVar < oneCase.NumVariables; iVar++)
                {
                    if (variableFilters[iVar].Include)
                    {
                        filteredVariables.Add(oneCase[iVar]);
                    }
                    if (filteredVariables.Count >= ClusterLimits_v3_0_0.MaxVariables) { break; }
                }
                filteredCases.Add(ClusterCase.Create(oneCase.ID, filteredVariables.ToArray()));
                if (status != null)
                {
                    status.SetMessage(string.Format("Filtering variables in case {0}...", oneCase.ID));
                    if (status.CheckForCancel())
                    {
                        return false;
                    }
                }
            }
            _cases = filteredCases;
            return true;
        }

        /// <summary>
        /// Turns each variable into z-scores across cases, in place, using the mean and sample
        /// standard deviation (divisor n - 1) of its non-missing values.
        /// </summary>
        public Boolean Standardize(IStatus status)
        {
            var nVars = NumVariables;
            var nCases = NumCases;
            var sumXi = new double[nVars];
            var sumXiSq = new double[nVars];
            var nXi = new double[nVars];

            for (int iCase = 0; iCase < nCases; iCase++)
            {
                for (int iVar = 0; iVar < nVars; iVar++)
                {
                    // Missing values are left out of both sums and of the count.
                    if( double.IsNaN( _cases[iCase][iVar] ) ) { continue; }
                    nXi[iVar]++;
                    sumXi[iVar] += _cases[iCase][iVar];
                    sumXiSq[iVar] += _cases[iCase][iVar] * _cases[iCase][iVar];
                }
            }

            var means = new double[nVars];
            var stds = new double[nVars];
            for (int iVar = 0; iVar < nVars; iVar++)
            {
                means[iVar] = sumXi[iVar] / nXi[iVar];
                // Uses the sum-of-squares form: values 1, 2, 3 give sum 6 and squares 14, so the
                // result is (14 - 36 / 3) / 2 = 1; with mean 2 they become -1, 0, 1.
                stds[iVar] = Math.Sqrt((sumXiSq[iVar] - sumXi[iVar] * sumXi[iVar] / nXi[iVar]) / (nXi[iVar] - 1.0));
            }

            for (int iCase = 0; iCase < nCases; iCase++)
            {
                for (int iVar = 0; iVar < nVars; iVar++)
                {
                    if (double.IsNaN(_cases[iCase][iVar])) { continue; }
                    // A variable with no spread would divide by zero, so its present values are
                    // set to 0 instead.
                    if( stds[iVar] != 0 )
                    {
                        _cases[iCase][iVar] = (_cases[iCase][iVar] - means[iVar]) / stds[iVar];
                    }
                    else
                    {
                        _cases[iCase][iVar] = 0;
                    }
                }
                if (status != null)
                {
                    status.SetMessage(string.Format("Standardizing case {0}...", _cases[iCase].ID));
                    // Values change in place, so after a cancel the earlier cases stay
                    // standardized and the later ones do not.
                    if (status.CheckForCancel())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Subtracts from each case the mean of its own non-missing values, so each case's present
        /// values sum to zero; unlike Standardize, this works across the variables within one case.
        /// </summary>
        public Boolean Center(IStatus status)
        {
            var nVars = NumVariables;
            var nCases = NumCases;
            for (int iCase = 0; iCase < nCases; iCase++)
            {
                var sumXi = 0.0;
                var nXi = 0;
                for (int iVar = 0; iVar < nVars; iVar++)
                {
                    if (double.IsNaN(_cases[iCase][iVar])) { continue; }
                    nXi++;
                    sumXi += _cases[iCase][iVar];
                }
                // Divides by the variables present, e.g. values 2, NaN, 4 give 6 / 2 = 3.
                sumXi /= nXi;
                for (int iVar = 0; iVar < nVars; iVar++)
                {
                    if (double.IsNaN(_cases[iCase][iVar])) { continue; }
                    _cases[iCase][iVar] -= sumXi;
                }
                if (status != null)
                {
                    status.SetMessage(string.Format("Centering case {0}...", _cases[iCase].ID));
                    // As in Standardize, a cancel leaves the earlier cases centered and the later
                    // ones untouched.
                    if (status.CheckForCancel())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Summarizes the data as now held, so after FilterVariables the counts and labels show
        /// only the kept variables; labels are listed only when there are ten or fewer.
        /// </summary>
        public string Analyze()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("Number of cases: {0}\n", NumCases);
            sb.AppendFormat("Number of variables per case: {0}\n", NumVariables);
            if( HasLabels )
            {
                if( NumVariables <= 10 )
                {
                    sb.AppendFormat("The file contains these variables:\n");
                    for( int iVar = 0; iVar < NumVariables; iVar++ )
                    {
                        sb.AppendFormat("   {0,4}. {1}\n", iVar + 1, VariableLabels[iVar]);
                    }
                }
                else
                {
                    sb.AppendFormat("The file contains {0} variables.\n", NumVariables);
                }
            }
            else
            {
                sb.AppendFormat("The file does not contain labels.  Default labels will be used.\n");
            }

            return sb.ToString();
        }

        public void Save(string strFile,CultureInfo locale)
        {
            try
            {
                using (StreamWriter stmTxt = new StreamWriter(strFile, false, Encoding.UTF8))
                {
                    // The header row is always written; a file read without labels gets the numbered
                    // names, so the saved file stays rectangular.
                    stmTxt.Write(CaseColumnLabel);
                    // Puts the culture's list separator before each label, and the same before
                    // each value below, so every row starts with the ID and no cell ends with a
                    // trailing separator.
                    foreach (var strLabel in VariableLabels)
                    {
                        stmTxt.Write("{0}{1}", locale.TextInfo.ListSeparator, strLabel);
                    }
                    stmTxt.WriteLine();
                    foreach (var oneCase in _cases)
                    {
                        stmTxt.Write(oneCase.ID);
                        foreach (var val in oneCase.Variables)
                        {
                            // Numbers are formatted in the given culture, and NaN is written as
                            // that culture's NaN symbol rather than as a blank cell.
                            stmTxt.Write("{0}{1}", locale.TextInfo.ListSeparator, val.ToString(locale));
                        }
                        stmTxt.WriteLine();
                    }
                }
            }
            catch (IOException)
            {
                // Any IOException from opening or writing the file is reported as the file being
                // open elsewhere.
                throw new IOException(
                    string.Format("The file '{0}' cannot be written because it is open in another application.", strFile));
            }
        }

        /// <summary>
        /// Reads only the first record and drops its first cell, the ID column. If every remaining
        /// cell counts as a number by IsNumber, numbered defaults are returned in the same count;
        /// otherwise the cells themselves are returned.
        /// </summary>
        public static string[] GetVariableLabels(string strFile, CultureInfo locale)
        {
            using (CsvFileReader filCSV = new CsvFileReader(strFile, false, locale))
            {
                var labels = filCSV.ReadRecord().ToList();
                labels.RemoveAt(0);
                if( labels.All( l => l.IsNumber(locale,false) ) )
                {
                    return labels.Select( (s,i) => string.Format("Variable{0}",i+1) ).ToArray();
                }
                else
                {
                    return labels.ToArray();
                }
            }
        }

        /// <summary>
        /// Loads the whole file through the constructor, so a malformed row throws instead of
        /// giving a summary; unlike the instance Analyze, it lists every label.
        /// </summary>
        public static string Analyze(string strFile,CultureInfo locale)
        {
            int hResult = 0;
            var data = new ClusterDataFile(strFile, locale);

            var sb = new StringBuilder();
            if (hResult == 0)
            {
                sb.AppendFormat("Summary of {0}\n", strFile);
                sb.AppendFormat("   Number of cases: {0}\n", data.NumCases);
                sb.AppendFormat("   Number of variables per case: {0}\n", data.NumVariables);
                if (data.HasLabels)
                {
                    sb.AppendFormat("   The file contains these variable labels:\n");
                    foreach (var strLabel in data.VariableLabels)
                    {
                        sb.AppendFormat("      {0}\n", strLabel);
                    }
                }
                else
                {
                    sb.AppendFormat("   The file does not contain labels.  Default labels will be used.\n");
                }
            }
            else
            { sb.Append("**Canceled"); }

            return sb.ToString();
        }
    }
}
