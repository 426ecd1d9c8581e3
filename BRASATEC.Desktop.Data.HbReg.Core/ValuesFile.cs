/*
 * Reads a CSV of variable numbers, category numbers, labels and optional values into two lookups
 * keyed by zero-based variable and category. Callers then read entries back through Query.
 * Instances come from OpenFile because the constructor is protected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRASATEC.Files.Readers.Csv;

namespace BRASATEC.Desktop.Data.HbReg.Core
{
	public class ValuesFile
	{
		private readonly Dictionary<int, Dictionary<int, string>> _labels = new Dictionary<int, Dictionary<int, string>>();
		private readonly Dictionary<int, Dictionary<int, double>> _values = new Dictionary<int, Dictionary<int, double>>();

		protected ValuesFile() { }

		public static ValuesFile OpenFile(string strFileName, CultureInfo locale)
		{
			try
			{
				var vf = new ValuesFile();
				using (var fileReader = new CsvFileReader(strFileName, false, locale))
				{
					// Try to skip the header row.
					try
					{
						var row = fileReader.ReadRecord();
						if (row == null)
						{
							throw new Exception();
						}

						double dLabel;
						// A numeric first cell means there is no header, so the reader rewinds and
						// the row is read again as data; otherwise the header row stays consumed.
						if (double.TryParse(row[0], out dLabel))
						{
							fileReader.SeekToBegin();
						}
					}
					catch
					{
						// Any failure in this block, including an empty file or a read error,
						// surfaces with this message rather than as an IOException.
						throw new Exception("There was an error attempting to read the header row.");
					}

					string[] astrRow;
					while ((astrRow = fileReader.ReadRecord()) != null)
					{
						// An empty record ends reading, and any rows after it are ignored.
						if (astrRow.Length == 0)
						{
							break;
						}

						if (astrRow.Length != 3 && astrRow.Length != 4)
						{
							throw new Exception(
								$"There are {astrRow.Length} columns on row {fileReader.Line}, however there should be 3 (for dependent variables) or 4 (for independent variables).  Something may be wrong with the file.");
						}

						// File numbers are one-based, so row 2,3,High is stored under variable 1,
						// category 2.
						try
						{
							// Get the variable and category numbers.
							var v = Convert.ToInt32(astrRow[0]) - 1;
							var c = Convert.ToInt32(astrRow[1]) - 1;

							// Update the list.
							if (!vf._labels.ContainsKey(v))
							{
								vf._labels[v] = new Dictionary<int, string>();
								vf._values[v] = new Dictionary<int, double>();
							}

							// Strips the surrounding quotes and collapses doubled quotes into one.
							var strLabel = astrRow[2].Trim('"');
							strLabel = strLabel.Replace("\"\"", "\"");

							// A repeated variable and category pair overwrites the earlier row.
							vf._labels[v][c] = strLabel;

							if (astrRow.Length == 4)
							{
								vf._values[v][c] = Convert.ToDouble(astrRow[3], locale);
							}
							else
							{
								// With no value column, the zero-based category index becomes the
								// value, so row 2,3,High gets 2.
								vf._values[v][c] = c;
							}
						}
						catch
						{
							throw new Exception(
								$"On row {fileReader.Line}, there was an error reading the values.  Please make sure the file is formatted correctly.");
						}
					}
				}

				return vf;
			}
			catch (System.IO.IOException ex)
			{
				// This exception might be thrown by the CSV reader and that might be confusing to the user
				throw new System.IO.IOException(
					$"The file '{strFileName}' could not be opened.  It may be open in another application.", ex);
			}
		}

		/// <summary>
		/// Returns false and leaves both refs unchanged when either key is missing. _values has an
		/// entry wherever _labels does, because OpenFile fills both together.
		/// </summary>
		public bool Query(int v, int c, ref string strLabel, ref double dValue)
		{
			// Validate input.
			if (!_labels.ContainsKey(v))
			{
				return false;
			}
			if (!_labels[v].ContainsKey(c))
			{
				return false;
			}

			strLabel = _labels[v][c];
			dValue = _values[v][c];

			return true;
		}
	}
}
