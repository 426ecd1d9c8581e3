using BRASATEC.Files.Readers.Csv;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// This class provides support for reading the first set of lines in 
    /// a response set or User Start file.
    /// </summary>
    internal class UserCaseStartFile
    {
        #region Fields
        /// <summary>
        /// Set once in the constructor and only used to name the file in parse error messages.
        /// </summary>
        private readonly string _fileName = string.Empty;
        /// <summary>
        /// Raw CSV records in file order. Row 0 may be a header, and column 0 of each row holds the
        /// case identifier.
        /// </summary>
        private readonly string[][] _fields = null;
        /// <summary>
        /// The three Init flags mark lazily computed values. Each getter computes its value on
        /// first use and caches it, because _fields never changes after construction.
        /// </summary>
        private bool _hasLabelsInit = true;
        private bool _hasLabels = false;
        private bool _numGroupsInit = true;
        private int _numGroups = 0;
        private bool _numCasesInit = true;
        private int _numCases = 0;
        #endregion


        #region Constructors
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="fileName">
        /// Name of file to be read.  If the argument points to a valid file, 
        /// <see cref="UserCaseStartFile"/> objects are are immediately 
        /// populated with data.
        /// </param>
        public UserCaseStartFile(string fileName, CultureInfo locale)
        {
            // The whole file is read eagerly here, so any read error surfaces from the constructor
            // and not from a later property access.
            _fileName = fileName;
            using (CsvFileReader reader = new CsvFileReader(_fileName, true, locale))
            {
                // Collects records until ReadRecord returns null. An empty file leaves _fields
                // empty, and then NumGroups and NumCases both report 0.
                List<string[]> fields = new List<string[]>();
                string[] record = reader.ReadRecord();
                while (record != null)
                {
                    fields.Add(record);
                    record = reader.ReadRecord();
                }
                _fields = fields.ToArray();
            }
        }
        #endregion


        #region Public properties
        /// <summary>
        /// Indicates whether this file has data labels
        /// </summary>
        public bool HasLabels
        {
            get
            {
                // The first row counts as a header if any field in it fails double.Parse. For
                // example, "ID,1,2" counts as data, while "ID,A,B" counts as a header. Parsing
                // uses the current culture, not the locale given to the constructor.
                if (_hasLabelsInit)
                {
                    _hasLabels = false;
                    if (_fields.Length >= 1)
                    {
                        foreach (string str in _fields[0])
                        {
                            try
                            {
                                // try to parse the string into a double
                                double.Parse(str);
                            }
                            catch (FormatException)
                            {
                                // not a number so the row must contain labels
                                _hasLabels = true;
                            }
                        }
                    }
                    _hasLabelsInit = false;
                }
                return _hasLabels;
            }
        }
        /// <summary>
        /// Number of groups represented by the start file
        /// </summary>
        public int NumGroups
        {
            get
            {
                if (_numGroupsInit)
                {
                    _numGroups = 0;
                    if (_fields.Length >= 1)
                    {
                        // The number of groups is the column count minus the case identifier
                        // column. For example, 4 columns give 3 groups.
                        _numGroups = _fields[0].Length - 1;
                        // Every row, including a header row, must have exactly the same column
                        // count as the first row. A short or long row throws here on first access.
                        foreach (string[] row in _fields)
                        {
                            if (row.Length != _numGroups + 1)
                                // make sure number of columns at least matches the first line
                                throw new Exception(string.Format("The number of groups ({0}) for case {1} does not match the first/header line ({2}).", row.Length - 1, row[0], _numGroups));
                        }
                    }
                    _numGroupsInit = false;
                }
                return _numGroups;
            }
        }
        /// <summary>
        /// Number of cases
        /// </summary>
        public int NumCases
        {
            get
            {
                if (_numCasesInit)
                {
                    _numCases = 0;
                    if (_fields.Length >= 1)
                    {
                        // The header row, when present, is not a case. For example, 11 rows with a
                        // header give 10 cases.
                        _numCases = _fields.Length;
                        if (HasLabels)
                            _numCases--;
                    }
                    _numCasesInit = false;
                }
                return _numCases;
            }
        }
        /// <summary>
        /// Labels from header row, else "Group1", "Group2", ... if none
        /// </summary>
        public string[] HeaderLabels
        {
            get
            {
                string[] labels = new string[NumGroups];
                if (HasLabels)
                {
                    // Header labels skip column 0, which is the case identifier column.
                    for (int i = 0; i < NumGroups; i++)
                        labels[i] = _fields[0][i + 1];
                }
                else
                {
                    for (int i = 0; i < NumGroups; i++)
                        labels[i] = string.Format("Group{0}", i + 1);
                }
                return labels;
            }
        }
        /// <summary>
        /// Array of case numbers
        /// </summary>
        public int[] CaseNumbers
        {
            get
            {
                int[] caseNums = new int[NumCases];
                // i0 moves case indices past the header row so that index 0 always means the first
                // data row.
                int i0 = HasLabels ? 1 : 0;
                for (int i = 0; i < NumCases; i++)
                    caseNums[i] = this.Parse(i + i0, 0);
                return caseNums;
            }
        }
        /// <summary>
        /// Accesses the value at the given case, group indices
        /// </summary>
        /// <param name="iCase">Zero-based index of the case</param>
        /// <param name="iVar">Zero-based index of the group</param>
        /// <returns>Zero-based group index</returns>
        public int this[int iCase, int iVar]
        {
            get
            {
                int i0 = HasLabels ? 1 : 0;
                // The group column is offset by 1 because column 0 is the case identifier.
                return this.Parse(iCase + i0, iVar + 1);
            }
        }
        /// <summary>
        /// Returns an array of group indices for the given case index
        /// </summary>
        /// <param name="iCase">Zero-based index of the case</param>
        /// <returns>Array of group indices from the given case</returns>
        public int[] this[int iCase]
        {
            get
            {
                int[] grps = new int[NumGroups];
                for (int i = 0; i < NumGroups; i++)
                    grps[i] = this[iCase, i];
                return grps;
            }
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Returns the identifier of the case at the given index
        /// </summary>
        /// <param name="iCase">Zero-based index of the case</param>
        /// <returns>Case identifier</returns>
        public string GetCaseID(int iCase)
        {
            // The identifier is returned as raw text and is not parsed, unlike CaseNumbers, which
            // requires integers in column 0.
            int ix = iCase + (HasLabels ? 1 : 0);
            return _fields[ix][0];
        }
        #endregion


        #region Private methods
        /// <summary>
        /// Returns the integer value of the field in the (x, y) position
        /// </summary>
        /// <param name="x">Zero-based field row index</param>
        /// <param name="y">Zero-based field column index</param>
        /// <returns>Integer field value</returns>
        private int Parse(int x, int y)
        {
            // x and y are raw indices into _fields, including any header row. Messages report them
            // 1-based to match what a user sees in the file.
            if (x < 0 || x >= _fields.Length)
                throw new Exception(string.Format("In '{0}', the row index {1} is invalid.", _fileName, x + 1));
            if (y < 0 || y >= _fields[x].Length)
                throw new Exception(string.Format("In '{0}', the column index {1} is invalid.", _fileName, y + 1));
            string val = _fields[x][y];
            if (val.Trim().Length == 0)
                throw new Exception(string.Format("In '{0}', row {1}, column {2}, there is an empty field where a number is expected.", _fileName, x + 1, y + 1));
            int iret;
            // A missing or non-integer field throws instead of defaulting to 0.
            if (!int.TryParse(val, out iret))
                throw new Exception(string.Format("In '{0}', row {1}, column {2}, the value '{3}' cannot be converted to a number.", _fileName, x + 1, y + 1, val));
            return iret;
        }
        #endregion
    }
}
