/*
 * Creates a new CBCHBProjectParams from a single CSV choice file. It sets the culture and records
 * the file, then builds one attribute per entry of the level counts that CsvChoiceFile reports,
 * each with numbered placeholder levels, and finally builds the choice task list. When the file
 * looks like MaxDiff data, it also turns on a prior covariance matrix. Progress is reported to the
 * optional status object, which is begun before this work and ended after it.
 */
using System;
using System.IO;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Files.Readers.Cbc.SingleCsv;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    internal class SingleCSVImport
    {
        public static CBCHBProjectParams Import(string strDataFile, IStatus status,
                                                IUserInteraction request, IApplicationSettings appsettings)
        {
            var projectParams = new CBCHBProjectParams();

            //setting the culture that the data file is written in before importing
            projectParams.CBCData.CurrentCulture = appsettings.CurrentCulture;

            if (null != status)
            {
                status.Begin();
                status.SetPosition(0, "Creating a new project, please wait...");
            }

            // The extension check ignores case, so .CSV passes; any other extension throws, and in
            // that case status.End is never called.
            if (String.Compare(Path.GetExtension(strDataFile), ".csv", true) == 0)
            {
                projectParams.CBCData.SetFileType(DataFileTypes.SingeCSVWithCulture);
                projectParams.CBCData.SetDataFile(strDataFile);

                int[] aiLevelCounts = null;
                AttributeCodingMethod[] codingMethods = null;
                string[] attributeNames = null;

                // Fills the three arrays through ref. The level counts and coding methods are
                // indexed per attribute below, while attributeNames may stay null, in which case
                // the names fall back to Attribute 1, Attribute 2 and so on.
                CsvChoiceFile.BuildAttributeTable(projectParams.CBCData.DataFile,
                    appsettings.CurrentCulture, ref aiLevelCounts,
                    ref codingMethods, ref attributeNames);

                for (int i = 0; i < aiLevelCounts.Length; i++)
                {
                    var attributeName = string.Format("Attribute {0}", i + 1);

                    if (attributeNames != null)
                    {
                        attributeName = attributeNames[i];
                    }

                    var att = new Attribute(attributeName);

                    for (int j = 0; j < aiLevelCounts[i]; j++)
                    {
                        // Levels get placeholder names with one-based codes, e.g. an attribute
                        // with 3 levels gets Level 1/1, Level 2/2 and Level 3/3.
                        att.Add(new AttributeLevel(string.Format("Level {0}", j + 1), j + 1));
                    }

                    projectParams.AttributeModel.Add(att);
                    projectParams.AttributeModel.AttributeCodingMethods[i] = codingMethods[i];
                }

                // Relative to the current culture.
                projectParams.CBCData.TaskInfoList =
                    BuildChoiceTaskList.BuildTaskListFromSingleCsv(
                        projectParams.CBCData.DataFile, appsettings.CurrentCulture).ToArray();

                // MaxDiff is assumed only if no None option is included and every attribute is
                // coded as importance with exactly one level; the loop stops as soon as one
                // attribute fails either test.
                bool bMaxDiffFile = projectParams.CBCData.GetNoneOption() == CbcChoiceTaskNoneOption.DoNotIncludeNoneAsAnOption;

                int iAttributes = projectParams.AttributeModel.Count;
                for (int i = 0; i < iAttributes && bMaxDiffFile; i++)
                {
                    if (projectParams.AttributeModel.AttributeCodingMethods[i] != AttributeCodingMethod.CodedOneAttributeThatIsImportance)
                    {
                        bMaxDiffFile = false;
                    }
                    if (projectParams.AttributeModel[i].Count != 1)
                    {
                        bMaxDiffFile = false;
                    }
                }

                if (bMaxDiffFile)
                {
                    // Create a prior covariance matrix.
                    double[][] da = new double[iAttributes][];
                    for (int i = 0; i < iAttributes; i++)
                    {
                        da[i] = new double[iAttributes];
                        for (int j = 0; j < iAttributes; j++)
                        {
                            // Diagonal 2, off-diagonal 1: with 3 attributes the rows are 2 1 1, 1
                            // 2 1 and 1 1 2.
                            da[i][j] = i == j ? 2.0 : 1.0;
                        }
                    }

                    projectParams.PriorCovarianceMatrix.Enabled = true;
                    projectParams.PriorCovarianceMatrix.Matrix = da;
                }
            }
            else
            {
                throw new Exception("The data file is invalid.");
            }

            if (null != status)
            {
                status.End();
            }

            return projectParams;
        }
    }
}
