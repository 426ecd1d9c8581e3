/*
 * Builds a new set of project parameters from a CSV data file. Import checks that the file name
 * ends in ".csv", ignoring case, and records the file on the parameters. It then turns the
 * variable table read from the file into Variable objects and attaches the task list. Progress is
 * reported through the optional status object. Any failure reaches the caller.
 */
using System;
using System.IO;
using System.Linq;

using BRASATEC.Extensions.File.Core;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.Data.HbReg.Project
{
    class CSVImport
    {
        #region CSV Import

        public static HBRegProjectParams_v1_0_0 Import(string strDataFile, IStatus status, IUserInteraction userInteraction, IApplicationSettings settings)
        {
            HBRegProjectParams_v1_0_0 parameters = new HBRegProjectParams_v1_0_0();
            try
            {
                if (status != null)
                {
                    status.Begin();
                    status.SetPosition(0, "Creating a new project, please wait...");
                }

                // The check looks only at the extension, not at the contents; any other extension
                // throws before any data is read.
                if (String.Compare(Path.GetExtension(strDataFile), ".csv", true) == 0)
                {
                    parameters.HBRegData.SetDataFile(strDataFile);

                    int[] aiVariableCategories = null;
                    HbRegVariableType[] aTypes = null;
                    string[] labels = null;

                    // The three arrays are filled by reference: a category count and a type per
                    // variable, plus labels that may come back null.
                    DataFile.BuildVariableTable(parameters.HBRegData.DataFile, settings.CurrentCulture, ref aiVariableCategories, ref aTypes, ref labels);
                    for (int loop = 0; loop < aiVariableCategories.Length; ++loop)
                    {
                        string strLabel = $"Variable {loop + 1}";
                        // Labels, when present, are read at the same index as the category counts,
                        // so they must be at least as long.
                        if (labels != null)
                            strLabel = labels[loop];
                        Variable variable = new Variable(strLabel, aTypes[loop]);
                        // Each category is a placeholder numbered from 1 with value 0.0, so a
                        // count of 3 gives "Category 1" to "Category 3".
                        for (int loopcat = 0; loopcat < aiVariableCategories[loop]; ++loopcat)
                        {
                            variable.AddCategory(new VariableCategory() { Label = $"Category {loopcat + 1}", Value = 0.0 });
                        }
                        parameters.VariableTable.AddVariable(variable);
                    }

                    parameters.HBRegData.TaskInfoList = DataFile.BuildTaskList(parameters.HBRegData.DataFile, settings.CurrentCulture).ToArray();
                }
                else
                    throw new Exception("The data file is invalid.");
                if (status != null)
                    status.End();
            }
            catch (Exception)
            {
                throw;
            }
            return parameters;
        }
        #endregion
    }
}
