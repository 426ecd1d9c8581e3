/*
 * Writes a level-values file holding one label and one array of values per attribute. Attributes
 * coded linear or user-specified take two values, the smallest and the largest seen in the data.
 * To find them, the data file is scanned once over all respondents, tasks and non-None concepts
 * before anything is written. Other codings write either ordinals or stored level values. An
 * unsupported coding throws before the writer is called.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Files.Writers.Conjoint.LegacyVal;

namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    internal class VALFileExport
    {
        public static void Create(string strFile, ICBCHBProject project)
        {
            int numAttributes = project.AttributeModel.Count;

            // The data file is read only when at least one attribute is linear or user-specified,
            // because only those attributes need the observed range.
            bool bFoundLinear = false;
            for (int n = 0; n < numAttributes && !bFoundLinear; ++n)
            {
                if (project.AttributeModel.AttributeCodingMethods[n] == AttributeCodingMethod.Linear || project.AttributeModel.AttributeCodingMethods[n] == AttributeCodingMethod.UserItem)
                    bFoundLinear = true;
            }

            // Both arrays stay zero for attributes the scan skips; only linear and user-specified
            // entries are read from them later.
            double[] minValue = new double[numAttributes];
            double[] maxValue = new double[numAttributes];

            if (bFoundLinear)
            {
                ICBCData cbcData = project.DataInfo;

                // The file is opened here and closed once ReadNextRespondent returns null, which
                // also ends the loop.
                cbcData.OpenDataFile();

                for (int n = 0; n < numAttributes; ++n)
                {
                    // Starting at int.MaxValue and int.MinValue lets the first observed value
                    // replace both. If no concept is ever seen, these extremes are what gets
                    // written.
                    minValue[n] = int.MaxValue;
                    maxValue[n] = int.MinValue;
                }

                CbcRespondent respondent = cbcData.ReadNextRespondent();
                while (respondent != null)
                {
                    for (int t = 0; t < respondent.TaskCount; ++t)
                    {
                        for (int nCon = 0; nCon < respondent.Tasks[t].NumConcepts; ++nCon)
                        {
                            // The None concept is skipped so that its values do not widen the
                            // range.
                            if (nCon != respondent.Tasks[t].NoneConceptIndex)
                            {
                                // Attribute columns are counted by the task's own attribute count
                                // and matched by position to the model's coding methods.
                                for (int n = 0; n < respondent.Tasks[t].NumAttributes; ++n)
                                {
                                    if (project.AttributeModel.AttributeCodingMethods[n] == AttributeCodingMethod.Linear || project.AttributeModel.AttributeCodingMethods[n] == AttributeCodingMethod.UserItem)
                                    {
                                        // Example: concept values 10, 25 and 15 for one attribute
                                        // leave min 10 and max 25, which are written as the pair
                                        // (10, 25).
                                        minValue[n] = Math.Min(minValue[n], respondent.Tasks[t].Concepts[nCon][n]);
                                        maxValue[n] = Math.Max(maxValue[n], respondent.Tasks[t].Concepts[nCon][n]);
                                    }
                                }
                            }
                        }
                    }
                    respondent = cbcData.ReadNextRespondent();
                }

                cbcData.CloseDataFile();
            }

            List<string> attributeLabels = new List<string>();
            List<double[]> levelValues = new List<double[]>();
            for (int n = 0; n < numAttributes; ++n)
            {
                attributeLabels.Add(project.AttributeModel[n].Label);

                double[] values = null;

                switch (project.AttributeModel.AttributeCodingMethods[n])
                {
                    case AttributeCodingMethod.Effects:
                    case AttributeCodingMethod.DummyFromFirstLevel:
                    case AttributeCodingMethod.Exclude:
                        values = new double[project.AttributeModel[n].Count];
                        for (int m = 0; m < project.AttributeModel[n].Count; ++m)
                        {
                            // Effects, dummy and excluded write the ordinals 1..Count, not the stored
                            // level values.
                            values[m] = m + 1;
                        }
                        break;
                    case AttributeCodingMethod.Standard:
                        values = new double[project.AttributeModel[n].Count];
                        for (int m = 0; m < project.AttributeModel[n].Count; ++m)
                        {
                            // Standard coding writes each level's stored value, in level order.
                            values[m] = project.AttributeModel[n][m].Value;
                        }
                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserItem:
                        // A linear or user-specified attribute always writes two values: the minimum
                        // and the maximum seen in the data.
                        values = new double[2];
                        values[0] = minValue[n];
                        values[1] = maxValue[n];
                        break;
                    default:
                        // Any coding not listed above stops the export with an exception before
                        // the file is written.
                        throw new Exception("This attribute coding is not supported at this time.");
                }
                levelValues.Add(values);
            }

            // Labels and value arrays are parallel: index n in each belongs to attribute n.
            LegacyLevelValuesFileWriter.Create(strFile, attributeLabels.ToArray(), levelValues.ToArray());
        }
    }
}
