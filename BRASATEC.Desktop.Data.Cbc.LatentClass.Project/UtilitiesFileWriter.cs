/*
 * Writes one CSV of individual respondent utilities for each solution group count. Each file
 * starts with a header of "Respondent" followed by the expanded variable labels, including the
 * none term when the design has one and it was estimated. Then it writes one row per respondent:
 * the respondent id and that respondent's utilities for that group count, formatted with the given
 * locale. An exception ends the whole loop, so no files are written for later group counts, and
 * the error is shown only when userInteraction is not null.
 */
using System;
using System.IO;
using System.Linq;
using System.Globalization;

using BRASATEC.Files.Writers.Csv;
using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public class UtilitiesFileWriter
    {
        public static void Write(  string baseFileName
                                 , IAttributeModel attributeModel
                                 , BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption noneOption
                                 , bool estimateNone
                                 , ICbcLatentClassResults results
                                 , Desktop.Application.Abstractions.IUserInteraction userInteraction
                                 , CultureInfo locale
                                 )
        {
            try
            {
                // file per # of groups
                foreach (var groupSize in results.SolutionGroupSizes)
                {
                    // The file name is built from the base name, so base "study" with 3 groups
                    // gives "study_3_groups_individual_utilities.csv". An existing file of that
                    // name is replaced or written to, depending on CsvFileWriter.
                    using (var writer = new CsvFileWriter(baseFileName + string.Format("_{0}_groups_individual_utilities.csv", groupSize), locale))
                    {
                        var line = new System.Collections.Generic.List<string>() {{"Respondent"}};
                        line.AddRange(EffectsCodingHelpers.GetExpandedVariableLabels(attributeModel, estimateNone && (noneOption != BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.None), false));
                        writer.WriteRecord(line);

                        // Respondents are read by zero-based index from 0 to RespondentCount - 1,
                        // and each is written as one record.
                        for (int i = 0; i < results.RespondentCount; i++)
                        {
                            line = new System.Collections.Generic.List<string>();
                            line.Add(results.GetRespondentId(i));
                            var respondentResults = results.GetRespondentResults(i, groupSize);
                            // Values are formatted with the same locale given to CsvFileWriter, so
                            // decimal marks follow that culture.
                            line.AddRange(respondentResults.Utilities.Select(u => u.ToString(locale)));
                            writer.WriteRecord(line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (userInteraction != null)
                {
                    userInteraction.Present("An error occurred writing the probability file:\n\n" + ex.Message,
                                            "File creation error", Desktop.Application.Abstractions.UserInteractionOption.AcknowledgeOnly,
                                                                   Desktop.Application.Abstractions.UserInteractionIcon.Error, null);
                }
            }
        }
    }
}
