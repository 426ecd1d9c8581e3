/*
 * Writes every latent class solution into one delimited text file, using the locale's list
 * separator between fields. A header row names the group count, group number and membership
 * columns, then one column per estimated term: main effects, interaction cross products and an
 * optional NONE column. Each requested group count then adds one row per group, with membership
 * converted to respondent counts and followed by that group's utilities. The data rows are correct
 * only if GetSolution returns utilities in the same order as the header columns built here.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;

using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public class SolutionFileWriter
    {
        public static void Write(  string fileName
                                 , IAttributeModel attributeModel
                                 , BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption  noneOption
                                 , bool estimateNone
                                 , ICbcLatentClassResults results
                                 , Desktop.Application.Abstractions.IUserInteraction userInteraction
                                 , CultureInfo locale
                                 )
        {
            // Any exception inside the try is caught and shown through userInteraction. That
            // includes a failure to open the file and a null locale, model or results object. When
            // userInteraction is null, the error is dropped and the method returns normally.
            try
            {
                // Append is false, so an existing file at this path is overwritten, encoded as
                // UTF-8.
                using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
                {
                    // The separator follows the culture, for example a comma in en-US and a
                    // semicolon in de-DE. Every field after the first is written as the separator,
                    // a space, and then the value.
                    string listSeparator = locale.TextInfo.ListSeparator;

                    writer.Write("Number of Groups" + listSeparator + " Group" + listSeparator + " Group Membership");

                    int numAttributes = attributeModel.Count;

                    int[] numLevels = new int[numAttributes];
                    for (int a = 0; a < numAttributes; a++)
                    {
                        numLevels[a] = attributeModel[a].Count;
                    }

                    // Flattens the interactions into index pairs: entry 2i is the first attribute
                    // and entry 2i+1 the second. For example, interactions (0,2) and (1,3) give
                    // [0,2,1,3].
                    var interactions = new int[attributeModel.Interactions.Count * 2];
                    for (int i = 0; i < attributeModel.Interactions.Count; i++)
                    {
                        var interaction = attributeModel.Interactions[i];
                        interactions[i * 2] = interaction.Attribute1;
                        interactions[i * 2 + 1] = interaction.Attribute2;
                    }

                    // Full, efficient and defined attributes get no columns here; part-worths get
                    // one column per level and linear, quadratic or exponential one column for
                    // the attribute, which must match the order GetSolution returns utilities in.
                    for (int a = 0; a < numAttributes; a++)
                    {
                        var codingMethod = attributeModel.AttributeCodingMethods[a];
                        switch (codingMethod)
                        {
                            case AttributeCodingMethod.FullUtility: continue;
                            case AttributeCodingMethod.Efficient: continue;
                            case AttributeCodingMethod.Defined: continue;
                            case AttributeCodingMethod.Part:
                                {
                                    for (int l = 0; l < numLevels[a]; l++)
                                    {
                                        // Quotes and separators inside a label become underscores,
                                        // so the label cannot split or quote the header cell.
                                        writer.Write("{0} {1}", listSeparator, attributeModel[a][l].Label.Replace("\"", "_").Replace(listSeparator, "_"));
                                    }
                                }
                                break;
                            case AttributeCodingMethod.Linear:
                            case AttributeCodingMethod.Quadratic:
                            case AttributeCodingMethod.Exponential:
                                {
                                    writer.Write("{0} {1}", listSeparator, attributeModel[a].Label.Replace("\"", "_").Replace(listSeparator, "_"));
                                }
                                break;
                            // Any coding method not listed here adds no column.
                            default: continue;
                        }
                    }

                    for (int i = 0; i < attributeModel.Interactions.Count; i++)
                    {
                        // Collects the first side's labels: every level for a part-worth
                        // attribute, or the single attribute label for a linear, quadratic or
                        // exponential one.
                        var attributeLabels1 = new System.Collections.Generic.List<string>();

                        // If either side uses a full, efficient or defined coding, continue
                        // skips the whole interaction, so it adds no header columns.
                        var codingMethod = attributeModel.AttributeCodingMethods[interactions[i * 2]];
                        // This switch has no default case, so an unlisted coding method leaves the
                        // list empty. The cross product below then writes no columns for this
                        // interaction.
                        switch (codingMethod)
                        {
                            case AttributeCodingMethod.Part:
                                {
                                    for (int j = 0; j < numLevels[interactions[i * 2]]; j++)
                                    {
                                        attributeLabels1.Add(attributeModel[interactions[i * 2]][j].Label);
                                    }
                                }
                                break;
                            case AttributeCodingMethod.Linear:
                            case AttributeCodingMethod.Quadratic:
                            case AttributeCodingMethod.Exponential:
                                {
                                    attributeLabels1.Add(attributeModel[interactions[i * 2]].Label);
                                }
                                break;
                            case AttributeCodingMethod.FullUtility: continue;
                            case AttributeCodingMethod.Efficient: continue;
                            case AttributeCodingMethod.Defined: continue;
                        }

                        var attributeLabels2 = new System.Collections.Generic.List<string>();

                        codingMethod = attributeModel.AttributeCodingMethods[interactions[i * 2 + 1]];
                        switch (codingMethod)
                        {
                            case AttributeCodingMethod.Part:
                                {
                                    for (int j = 0; j < numLevels[interactions[i * 2 + 1]]; j++)
                                    {
                                        attributeLabels2.Add(attributeModel[interactions[i * 2 + 1]][j].Label);
                                    }
                                }
                                break;
                            case AttributeCodingMethod.Linear:
                            case AttributeCodingMethod.Quadratic:
                            case AttributeCodingMethod.Exponential:
                                {
                                    attributeLabels2.Add(attributeModel[interactions[i * 2 + 1]].Label);
                                }
                                break;
                            case AttributeCodingMethod.FullUtility: continue;
                            case AttributeCodingMethod.Efficient: continue;
                            case AttributeCodingMethod.Defined: continue;
                        }

                        // Columns follow first-side-major order. For example, part-worth levels A,
                        // B, C crossed with levels X, Y give six columns: A x X, A x Y, B x X, B x
                        // Y, C x X, C x Y.
                        foreach (var attributeLabel1 in attributeLabels1)
                        {
                            foreach (var attributeLabel2 in attributeLabels2)
                            {
                                // Each side is cut to at most its first 10 characters before
                                // joining, so "Manufacturer" becomes "Manufactur" while shorter
                                // labels stay whole. The underscore replacement is applied
                                // afterward.
                                var interactionLabel = attributeLabel1.Substring(0, System.Math.Min(attributeLabel1.Length, 10)) + " x " + attributeLabel2.Substring(0, System.Math.Min(attributeLabel2.Length, 10));
                                writer.Write("{0} {1}", listSeparator, interactionLabel.Replace("\"", "_").Replace(listSeparator, "_"));
                            }
                        }
                    }

                    // The NONE column appears only when the design has a none option and the none
                    // term was estimated. UtilitiesFileWriter uses the same condition.
                    if ((noneOption != BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.None) && estimateNone)
                    {
                        writer.Write("{0} NONE", listSeparator);
                    }

                    writer.WriteLine();

                    // Each group count cg adds cg rows, so sizes {2, 3} give five data rows.
                    foreach (int cg in results.SolutionGroupSizes)
                    {
                        results.GetSolution(cg, out double[][] result_utilities, out double[][] result_effects, out double[] result_probabilities);

                        for (int i = 0; i < cg; i++)
                        {
                            // Turns membership shares into expected respondent counts in place.
                            // For example, 200 respondents with a share of 0.35 give 70.
                            result_probabilities[i] *= results.RespondentCount;
                        }

                        // Output results
                        for (int c = 0; c < cg; c++)
                        {
                            // Format slot {3} is the separator and group numbers are 1-based. With
                            // cg = 3, c = 0 and membership 70 under en-US, the row begins "3, 1,
                            // 70".
                            writer.Write("{0}{3} {1}{3} {2}", cg, c + 1, result_probabilities[c].ToString(locale), listSeparator);

                            // Utilities are written in the order GetSolution returns them. This
                            // order must line up with the header columns, or values fall under the
                            // wrong labels.
                            for (int i = 0; i < result_utilities[c].Length; i++)
                            {
                                writer.Write("{1} {0}", result_utilities[c][i].ToString(locale), listSeparator);
                            }

                            writer.WriteLine();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (userInteraction != null)
                {
                    userInteraction.Present("An error occurred writing the solution file:\n\n" + ex.Message,
                                            "File creation error", Desktop.Application.Abstractions.UserInteractionOption.AcknowledgeOnly,
                                                                   Desktop.Application.Abstractions.UserInteractionIcon.Error, null);
                }
            }
        }
    }
}
