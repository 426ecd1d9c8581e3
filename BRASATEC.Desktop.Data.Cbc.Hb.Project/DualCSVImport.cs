/*
 * Creates a new project from a design CSV file and a separate response CSV file. Import checks
 * both extensions, records the files, None option and response type, then reads the design file to
 * build the attribute model and again to build the task list. Levels get placeholder labels and
 * the values 1 up to the level count. When no None option is used and every attribute is linear
 * with one level, it also enables a prior covariance matrix. A status object, when given, is begun
 * before this work and ended after it.
 */
using System;
using System.IO;

using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    internal class DualCSVImport
    {
        public static CBCHBProjectParams Import(
            string strDesignFile,
            string strResponseFile,
            CbcChoiceTaskNoneOption enumNone,
            CbcChoiceTaskResponseType enumResponse,
            IStatus status,
            IUserInteraction request,
            IApplicationSettings appsettings)
        {
            CBCHBProjectParams project = new CBCHBProjectParams();

            project.CBCData.CurrentCulture = appsettings.CurrentCulture;

            if (status != null)
            {
                status.Begin();
                status.SetPosition(0, "Creating a new project, please wait...");
            }

            // The extension check ignores case, so .CSV passes; any other extension throws before
            // either file is read.
            if (string.Compare(Path.GetExtension(strDesignFile), ".csv", true) != 0)
                throw new Exception("The design file is invalid.");
            if (string.Compare(Path.GetExtension(strResponseFile), ".csv", true) != 0)
                throw new Exception("The response file is invalid.");

            project.CBCData.SetFileType(DataFileInfo.DataFileTypes.DualCsvChoiceFile);
            project.CBCData.SetDataFile(strDesignFile);
            project.CBCData.SetRespondentFile(strResponseFile);
            project.CBCData.SetNoneOption(enumNone);
            project.CBCData.SetResponseType(enumResponse);

            int[] nLevels;
            AttributeCodingMethod[] codingMethods;
            string[] attributeLabels;
            // The out arrays give each attribute's level count and coding method, plus labels that
            // may come back null.
            BRASATEC.Files.Readers.Cbc.DualCsv.DualCsvChoiceFile.BuildAttributeTable(project.CBCData.DataFile, appsettings.CurrentCulture, out nLevels, out codingMethods, out attributeLabels);

            for (int n = 0; n < nLevels.Length; ++n)
            {
                // Without labels, an attribute is named by its one-based position; for example n =
                // 0 gives "Attribute 1".
                string attributeLabel = string.Format("Attribute {0}", n + 1);
                if (attributeLabels != null)
                {
                    attributeLabel = attributeLabels[n];
                }
                BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute attribute = new BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute(attributeLabel, 
                    BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.RankOrderNone, false, BRASATEC.Data.Abstractions.VariableType.Numeric);

                // Example: three levels become Level 1, Level 2 and Level 3 with values 1, 2 and
                // 3.
                for (int m = 0; m < nLevels[n]; ++m)
                {
                    attribute.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeLevel(
                        string.Format("Level {0}", m + 1), m + 1));
                }

                project.AttributeModel.Add(attribute);
                project.AttributeModel.AttributeCodingMethods[n] = codingMethods[n];
            }

            project.CBCData.TaskInfoList = BuildChoiceTaskList.BuildTaskListFromDualCsv(project.CBCData.DataFile, appsettings.CurrentCulture);

            // smart start
            bool bValid = (project.CBCData.GetNoneOption() == CbcChoiceTaskNoneOption.NoneOff);
            int attributeCount = project.AttributeModel.Count;
            // The loop stops at the first attribute that is not linear or does not have exactly
            // one level. With no attributes and None off, bValid stays true and the matrix below
            // is empty.
            for (int n = 0; n < attributeCount && bValid; ++n)
            {
                if (project.AttributeModel.AttributeCodingMethods[n] !=
                    AttributeCodingMethod.Linear)
                    bValid = false;
                else if (project.AttributeModel[n].Count != 1)
                    bValid = false;
            }
            if (bValid)
            {
                // Smart start
                double[][] priorCovarianceMatrix = new double[attributeCount][];

                // Diagonal entries are 2.0 and all others 1.0; for three attributes the rows are
                // (2, 1, 1), (1, 2, 1) and (1, 1, 2).
                for (int n = 0; n < attributeCount; ++n)
                {
                    priorCovarianceMatrix[n] = new double[attributeCount];
                    for (int m = 0; m < attributeCount; ++m)
                    {
                        priorCovarianceMatrix[n][m] = (n == m) ? 2.0 : 1.0;
                    }
                }

                project.PriorCovarianceMatrix.Enabled = true;
                project.PriorCovarianceMatrix.Matrix = priorCovarianceMatrix;
            }

            if (status != null)
                status.End();

            return project;
        }
    }
}
