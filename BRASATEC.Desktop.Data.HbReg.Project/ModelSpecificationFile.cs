using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Desktop.Data.HbReg.Project
{
    /// <summary>
    /// Reads model specifications from a CSV file as (dependent variable, independent variable,
    /// coding) triples.
    /// </summary>
    public class ModelSpecificationFile
    {
        public Tuple<int, int, int>[] Specifications { get; private set; }

        protected ModelSpecificationFile()
        {
        }

        /// <summary>
        /// Returns one triple per data row; both variable numbers are converted from 1-based file
        /// values to 0-based, the coding is kept as written. Example: row "2,1,5" becomes (1, 0, 5).
        /// </summary>
        public static ModelSpecificationFile OpenFile(string strFileName, CultureInfo locale)
        {
            try
            {
                var specifications = new List<Tuple<int, int, int>>();
                using (CsvFileReader reader = new CsvFileReader(strFileName, false, locale))
                {
                    //attempt to read the first row, if any doubles then assume no header present and
                    //rewind stream back to beginning
                    try
                    {
                        string[] strFields;
                        strFields =
                            reader
                                .ReadRecord(); //a mess - if ReadRecord or double.TryParse throws an error the user is notified they have a parsing issue

                        if (strFields == null)
                        {
                            throw new Exception();
                        }

                        double fakeOutDouble;

                        // If the first field parses as a number the first row is treated as data
                        // and the reader rewinds; otherwise it is skipped as a header.
                        if (double.TryParse(strFields[0], out fakeOutDouble))
                        {
                            reader.SeekToBegin();
                        }
                    }
                    catch
                    {
                        // Any failure on the first row, including an empty file, is reported as a
                        // header problem.
                        throw new Exception("There was an error attempting to read the header row.");
                    }

                    while (true)
                    {
                        string[] strFields = reader.ReadRecord();

                        // A null or empty record ends reading.
                        if (strFields == null || strFields.Length == 0)
                        {
                            //couldn't read: done
                            break;
                        }

                        // Extra columns beyond three are allowed and ignored.
                        if (strFields.Length < 3)
                        {
                            throw new Exception(
                                $"There are {strFields.Length} columns on row {reader.Line}, however there should be 3 columns.  Something may be wrong with the file.");
                        }

                        //we have at least 3 columns: try to convert values into Integer
                        try
                        {
                            int iDependentVariable = Convert.ToInt32(strFields[0]) - 1;
                            int iIndependentVariable = Convert.ToInt32(strFields[1]) - 1;
                            int iCoding = Convert.ToInt32(strFields[2]);

                            specifications.Add(new Tuple<int, int, int>(iDependentVariable, iIndependentVariable, iCoding));
                        }
                        catch
                        {
                            throw new Exception(
                                $"On row {reader.Line}, there was an error reading the values.  Please make sure the file is formatted correctly.");
                        }
                    }
                }

                return new ModelSpecificationFile { Specifications = specifications.ToArray() };
            }
            catch (IOException eIO)
            {
                // IO errors are rethrown with the file name, keeping the original as the inner
                // exception.
                throw new IOException(
                    $"The file '{strFileName}' could not be opened.  It may be open in another application.", eIO);
            }
        }
    }
}
