/*
 * Runs a latent class estimation for a choice-based conjoint project and returns its outcome as a
 * result object rather than by throwing. It checks the project for errors, then streams
 * respondents into a temporary build file while writing a build report describing attributes,
 * filters, weights and tasks. It may show that report to the user, then estimates on the finished
 * build file and writes optional output files. The temporary file path is shared by the build
 * writer and the estimation data provider, and it is deleted at the end whatever the outcome.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Writers.Conjoint.OnlineSimulatorLayout;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public static class ProjectEstimation
    {

        /// <summary>
        /// The licence lookup and temp file creation run before the try block, so their exceptions
        /// reach the caller. After that, cancellation becomes a Cancelled status and any other
        /// exception becomes an Error status carrying its message. A null userInteraction
        /// suppresses every dialog and turns build errors into failures. A null progress is
        /// tolerated throughout.
        /// </summary>
        static public async Task<ProjectEstimationResult> EstimateProjectAsync(ILicenseManager licenseManager, ILClassProject project, IUserInteraction userInteraction, IApplicationSettings applicationSettings, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            // The limit serves both as the report notice and as the loop bound on how many
            // respondent records are read below.
            int respondentLimit = licenseManager.GetLicenseLimit(ProductCode.LatentClassAnalysis, LicenseComponent.Analysis);
            string licenseMessage = null;
            // Only these two exact limits add a notice to the report; any other limit value leaves
            // licenseMessage null and nothing is written.
            if (respondentLimit == 50)
                licenseMessage = string.Concat("\nDemonstration mode is limited to ", 50, " respondents.\n");
            else if (respondentLimit == 250)
                licenseMessage = string.Concat("\nAcademic licenses are limited to ", 250, " respondents.\n");

            // GetTempFileName creates an empty file on disk. The writer fills it, the data
            // provider reads it back, and the finally block removes it.
            string buildFile = Path.GetTempFileName();
            var result = new ProjectEstimationResult();

            try
            {
                // check for errors
                foreach (var errorInfo in project.QueryErrors())
                {
                    // Only entries of type Error abort the run; other entry types are ignored
                    // here. The first error's message becomes the result message through the
                    // general catch.
                    if (errorInfo.Type == ErrorQueryResultType.Error)
                        throw new Exception(errorInfo.Message);
                }

                progress?.Report(new ProgressUpdate(0.0, "Preparing project data..."));

                // Starts with no flags set, so a project that estimates None and is not best-worst
                // passes no options to the writer.
                CbcBuildRespondentOptions respondentOptions = 0;
                // When None is not estimated, the writer is told to discard None responses, so
                // they do not enter the build file.
                if (!project.EstimateNone)
                    respondentOptions |= CbcBuildRespondentOptions.DiscardNone;
                if (project.DataInfo.GetResponseType() == CbcChoiceTaskResponseType.BestAndWorst)
                {
                    // The None case, which keeps both best and worst responses, falls through the
                    // switch and adds no flag.
                    switch (project.BestWorstTaskType)
                    {
                        case CbcBestWorstBuildOptions.BestOnly:
                            respondentOptions |= CbcBuildRespondentOptions.OnlyBestResponses;
                            break;
                        case CbcBestWorstBuildOptions.WorstOnly:
                            respondentOptions |= CbcBuildRespondentOptions.OnlyWorstResponses;
                            break;
                    }
                }

                // Dummy-effects coding here must match the coding passed to GetCodedParameterCount
                // further down, or the reported parameter count would not describe the file.
                // Estimation runs inside this using block, after EndBuild has finished the file.
                using (var build = new CbcBuildFileWriter(buildFile, project.AttributeInfo, project.DataInfo.GetNoneOption(), VariableCodingMethod.DummyEffects, false, project.TaskListInfo, project.DataInfo.GetResponseType(), respondentOptions, null))
                {
                    // The report is built in memory. It is attached to the result only when
                    // estimation succeeds, though the dialog may show it earlier.
                    var buildReportGridData = new ReportGridData();
                    buildReportGridData.BeginWriting(true, "Build Report");
                    buildReportGridData.Write(string.Format("Latent Class Build Process ({0})", DateTime.Now));
                    buildReportGridData.LineFeed();
                    if (!string.IsNullOrEmpty(licenseMessage))
                    {
                        buildReportGridData.Write(licenseMessage);
                        buildReportGridData.LineFeed();
                    }
                    if (project.DataInfo.GetFileType() == DataFileTypes.Tabular)
                    {
                        // Splitting on both '\n' and '\r' with RemoveEmptyEntries stops a CRLF
                        // pair from producing an empty line between rows. Only the first two rows
                        // are echoed. If there are fewer than two non-empty rows, the index throws
                        // and the run ends as an Error.
                        var lines = project.DataInfo.GetDataFileString().Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        buildReportGridData.Write(lines[0]);
                        buildReportGridData.LineFeed();
                        buildReportGridData.Write(lines[1]);
                    }
                    else
                        buildReportGridData.Write(project.DataInfo.GetDataFileString());
                    buildReportGridData.LineFeed(2);

                    var attributeInfo = project.AttributeInfo;
                    buildReportGridData.Write("Attribute", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold);
                    buildReportGridData.Write("Coding", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold | ReportGridCellStyles.IgnoreItemPadding);
                    buildReportGridData.Write("Levels", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.Bold);
                    buildReportGridData.LineFeed();
                    // Writes one row per attribute: label, coding description and a third cell.
                    // Only Part coding reports an actual level count.
                    for (int i = 0; i < attributeInfo.Count; i++)
                    {
                        buildReportGridData.Write(attributeInfo[i].Label, ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.IgnoreItemPadding);
                        buildReportGridData.Write(attributeInfo.AttributeCodingMethods[i].ToDescription(), ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.IgnoreItemPadding);
                        // A coding method not listed in this switch leaves the third cell empty
                        // for that row.
                        switch (attributeInfo.AttributeCodingMethods[i])
                        {
                            case AttributeCodingMethod.Part:
                                buildReportGridData.Write(attributeInfo[i].Count, ReportGridContentType.Text, null, ReportGridAlignment.Right);
                                break;
                            case AttributeCodingMethod.Quantitative:
                                buildReportGridData.Write("N/A (Values centered)", ReportGridContentType.Text, null, ReportGridAlignment.Right);
                                break;
                            case AttributeCodingMethod.Dummy:
                                buildReportGridData.Write("N/A", ReportGridContentType.Text, null, ReportGridAlignment.Right);
                                break;
                            case AttributeCodingMethod.Threshold:
                                buildReportGridData.Write("N/A", ReportGridContentType.Text, null, ReportGridAlignment.Right);
                                break;
                        }
                        buildReportGridData.LineFeed();
                    }
                    for (int i = 0; i < attributeInfo.Interactions.Count; i++)
                    {
                        AttributeInteraction interaction = attributeInfo.Interactions[i];
                        // Attribute1 and Attribute2 are used as indexes into attributeInfo to
                        // fetch the labels of the two interacting attributes.
                        buildReportGridData.Write("'" + attributeInfo[interaction.Attribute1].Label + "' interacts with '" + attributeInfo[interaction.Attribute2].Label + "'");
                        buildReportGridData.LineFeed();
                    }
                    buildReportGridData.LineFeed();

                    // The count covers coded attribute parameters only. One extra is added for
                    // None when it is estimated and the data actually has a None option; for
                    // example, 12 coded parameters become 13.
                    int parameterCount = attributeInfo.GetCodedParameterCount(VariableCodingMethod.DummyEffects, false, false);
                    if (project.EstimateNone && project.DataInfo.GetNoneOption() != CbcChoiceTaskNoneOption.None)
                    {
                        parameterCount++;
                        buildReportGridData.Write(string.Format("The number of parameters to be estimated (including 'None') is {0}.", parameterCount));
                        buildReportGridData.LineFeed(2);
                    }
                    else
                    {
                        buildReportGridData.Write(string.Format("The number of parameters to be estimated is {0}.", parameterCount));
                        buildReportGridData.LineFeed(2);
                    }

                    if (project.UseConstraints && project.ConstraintInfo.ConstraintCount > 0)
                    {
                        buildReportGridData.Write(string.Format("The number of constraints to be used is {0}.", project.ConstraintInfo.ConstraintCount));
                        buildReportGridData.LineFeed();
                    }

                    if (project.UseScaleConstraints)
                    {
                        buildReportGridData.Write("Groups will be constrained to a common scale.");
                        buildReportGridData.LineFeed();
                    }

                    // The blank separator line is written only when at least one of the two
                    // preceding lines was written.
                    if ((project.UseConstraints && project.ConstraintInfo.ConstraintCount > 0) ||
                        project.UseScaleConstraints)
                    {
                        buildReportGridData.LineFeed();
                    }

                    // The filter list appears only when demographic data exists and filtering is
                    // on. Invalid filter slots are skipped, not reported.
                    if (project.DemographicData.IsDemographicDataAvailable && project.RespondentFilterInfo.Enabled)
                    {
                        progress?.Report(new ProgressUpdate(0.0, "Building respondent filters..."));
                        buildReportGridData.Write("Respondent Filters");
                        buildReportGridData.LineFeed();

                        var demoLabels = project.DemographicData.DemographicLabels.ToArray();

                        for (int i = 0; i < project.RespondentFilterInfo.FilterCount; i++)
                        {
                            if (project.RespondentFilterInfo.IsFilterValid(i))
                            {
                                int demographicIndex = 0;
                                var comparison = RespondentFilterComparator.EqualTo;
                                double comparisonValue = 0.0;
                                // The three ref variables are initialised only because ref
                                // requires it; the call overwrites them. demographicIndex is used
                                // zero-based into the label array.
                                project.RespondentFilterInfo.GetRespondentFilter(i, ref demographicIndex, ref comparison, ref comparisonValue);

                                switch (comparison)
                                {
                                    case RespondentFilterComparator.EqualTo:
                                        buildReportGridData.Write(string.Format("{0} = {1}",demoLabels[demographicIndex], comparisonValue));
                                        break;
                                    case RespondentFilterComparator.NotEqualTo:
                                        buildReportGridData.Write(string.Format("{0} != {1}",demoLabels[demographicIndex], comparisonValue));
                                        break;
                                    case RespondentFilterComparator.GreaterThan:
                                        buildReportGridData.Write(string.Format("{0} > {1}",demoLabels[demographicIndex], comparisonValue));
                                        break;
                                    case RespondentFilterComparator.GreaterThanOrEqualTo:
                                        buildReportGridData.Write(string.Format("{0} >= {1}",demoLabels[demographicIndex], comparisonValue));
                                        break;
                                    case RespondentFilterComparator.LessThan:
                                        buildReportGridData.Write(string.Format("{0} < {1}",demoLabels[demographicIndex], comparisonValue));
                                        break;
                                    case RespondentFilterComparator.LessThanOrEqualTo:
                                        buildReportGridData.Write(string.Format("{0} <= {1}",demoLabels[demographicIndex], comparisonValue));
                                        break;
                                }
                                buildReportGridData.LineFeed();
                            }
                        }
                        buildReportGridData.LineFeed();
                    }

                    // A weighting variable of 0 means unweighted. Other values are one-based, so 3
                    // names the label at index 2.
                    if (project.RespondentWeightInfo.WeightingVariable != 0)
                    {
                        var demoLabels = project.DemographicData.DemographicLabels.ToArray();
                        buildReportGridData.Write("Respondents weighted by " + demoLabels[project.RespondentWeightInfo.WeightingVariable - 1]);
                        buildReportGridData.LineFeed();
                    }

                    if (project.DataInfo.GetResponseType() == CbcChoiceTaskResponseType.BestAndWorst)
                    {
                        switch (project.BestWorstTaskType)
                        {
                            case CbcBestWorstBuildOptions.None:
                                buildReportGridData.Write("Best and worst responses for each task are included.");
                                break;
                            case CbcBestWorstBuildOptions.BestOnly:
                                buildReportGridData.Write("Only the best responses for each task are included.");
                                break;
                            case CbcBestWorstBuildOptions.WorstOnly:
                                buildReportGridData.Write("Only the worst responses for each task are included.");
                                break;
                        }
                        buildReportGridData.LineFeed();
                    }

                    // Included tasks are listed only when at least one task is excluded. If the
                    // counts match, a single summary line is written instead.
                    if (project.TaskListInfo.Count != project.TaskListInfo.Count(t => t.IncludeTask))
                    {
                        progress?.Report(new ProgressUpdate(0.0, "Building task list..."));
                        buildReportGridData.Write("Included Tasks");
                        buildReportGridData.LineFeed();

                        var taskLabels = project.TaskListInfo.Where(t => t.IncludeTask).Select(t => t.TaskLabel).ToArray();
                        foreach (var taskLabel in taskLabels)
                        {
                            buildReportGridData.Write(taskLabel);
                            buildReportGridData.LineFeed();
                        }
                    }
                    else
                    {
                        buildReportGridData.Write("All tasks are included in estimation.");
                        buildReportGridData.LineFeed();
                    }

                    progress?.Report(new ProgressUpdate(0.0, "Preparing respondent data..."));
                    var dataInfo = project.DataInfo;
                    // The data file is opened here and always closed in the finally block,
                    // including on exceptions and cancellation.
                    dataInfo.OpenDataFile();
                    try
                    {
                        var demoData = project.DemographicData;
                        // When the demographics file exists, respondent demographics come from it.
                        // Otherwise each respondent record's own demographics are used.
                        bool hasDemoData = File.Exists(demoData.DemographicsFile);
                        if (hasDemoData)
                            demoData.ReadDemographicFile(CancellationToken.None);

                        // Reading stops at the licence limit or at the first null respondent,
                        // whichever comes first. With a limit of 50 and 80 respondents, only the
                        // first 50 are read. Progress is i divided by the limit, so with a limit
                        // of 250, i = 125 reports 0.5.
                        for (int i = 0; i < respondentLimit; i++)
                        {
                            var respondent = dataInfo.ReadNextRespondent();
                            if (respondent == null)
                                break;

                            // A respondent with more tasks than the task list describes cannot be
                            // mapped onto the included-task settings, so the whole run stops with
                            // this message.
                            if (respondent.TaskCount > project.TaskListInfo.Count)
                                throw new Exception("A respondent has more tasks than are found in the task filter.  Please rebuild the task filter before continuing.");

                            var demoValues = respondent.Demographics;
                            // With a demographics file present, demoValues is replaced by the
                            // file's record. A respondent missing from the file aborts the run
                            // instead of being built with record demographics.
                            if (hasDemoData && !demoData.GetRespondent(respondent.ID, out demoValues))
                                throw new Exception(string.Format("Respondent {0} could not be located in the demographics file.  Please check the file before continuing.", respondent.ID));

                            bool passesFilter = true;
                            // With filtering off, every respondent passes. Filtered-out
                            // respondents still use up one step of the licence-limited loop.
                            if (project.RespondentFilterInfo.Enabled)
                                passesFilter = project.RespondentFilterInfo.IsQualified(demoValues);

                            if (passesFilter)
                            {
                                progress?.Report(new ProgressUpdate((i / (double)respondentLimit), string.Format("Building respondent {0} ({1})...", respondent.ID, i + 1)));

                                double weight = 1.0;
                                if (project.RespondentWeightInfo.WeightingVariable != 0)
                                    weight = project.RespondentWeightInfo.GetRespondentWeight(demoValues);

                                // A failed AddRespondent is only noted in the report; the build
                                // continues with the remaining respondents.
                                var writeResponse = build.AddRespondent(respondent, weight);
                                if (writeResponse.Status == OperationResultStatus.Error)
                                {
                                    buildReportGridData.Write(writeResponse.Message);
                                    buildReportGridData.LineFeed();
                                }
                            }
                            else
                            {
                                buildReportGridData.Write("**Respondent '" + respondent.ID + "' was excluded by the respondent filters.");
                                buildReportGridData.LineFeed();
                            }

                            // Cancellation is checked once per respondent after that respondent is
                            // handled. The thrown exception is caught below as Cancelled.
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }
                    finally
                    {
                        dataInfo.CloseDataFile();
                    }

                    // EndBuild finishes the build file. Its Cancelled status is turned into an
                    // exception so it follows the same cancel path as the token.
                    var buildResult = build.EndBuild(true, progress, cancellationToken);
                    if (buildResult.Status == OperationResultStatus.Cancelled)
                        throw new OperationCanceledException();
                    // Without a user to show the report to, a build error ends the run. With one,
                    // the error is shown in the dialog below and the user may still choose to
                    // continue.
                    if (buildResult.Status == OperationResultStatus.Error && userInteraction == null)
                        throw new Exception(buildResult.Message);

                    buildReportGridData.LineFeed();
                    build.GetReport(buildReportGridData);
                    buildReportGridData.FinishedWriting();

                    // The report dialog appears when the setting asks for it or when the build
                    // produced an error or warning. It never appears without a userInteraction.
                    if (((bool)applicationSettings.GetSetting("ShowBuildWindow") || buildResult.Status.IsOneOf(OperationResultStatus.Error, OperationResultStatus.Warning)) && userInteraction != null)
                    {
                        progress?.Report(new ProgressUpdate(0.0, "Waiting..."));
                        // Warning maps to the warning icon, Error to the error icon, and every
                        // other status to no icon.
                        var icon = buildResult.Status == OperationResultStatus.Warning ? UserInteractionIcon.Warning : (buildResult.Status == OperationResultStatus.Error ? UserInteractionIcon.Error : UserInteractionIcon.None);
                        // Choosing Cancel in the dialog stops before estimation and yields a
                        // Cancelled result.
                        if (userInteraction.Present("build", buildReportGridData, UserInteractionOption.OkCancel, icon) == UserInteractionResult.Cancel)
                            throw new OperationCanceledException();
                    }

                    // The same adapter instance supplies settings to both the data provider and
                    // the estimator, so both see the same project options.
                    var settings = new SettingsAdapter(project);
                    // The provider reads the build file written above, which is why this comes
                    // after EndBuild.
                    using (var provider = new CbcLatentClassBuildFileDataProvider(buildFile, settings))
                    {
                        var alg = new CbcLatentClass(provider, settings);
                        var estResult = await alg.Estimate(progress, cancellationToken).ConfigureAwait(false);
                        // Status and message are copied whatever the outcome. The report and model
                        // are stored only on success.
                        result.Status = estResult.Status;
                        result.Message = estResult.Message;
                        if(estResult.Status == OperationResultStatus.Success)
                        {
                            // Optional outputs are written only when the settings object also
                            // implements IOptionalOutputFiles and the matching option is on.
                            var optionalFiles = applicationSettings as IOptionalOutputFiles;
                            if (optionalFiles != null && optionalFiles.GetFileOption("csv"))
                            {
                                // Output names come from the project file name with its extension
                                // removed, so a project named Study.prj yields Study_solutions.csv
                                // beside it.
                                SolutionFileWriter.Write(Path.ChangeExtension(project.GetProjectFileName(), null) + "_solutions.csv",
                                    project.AttributeInfo, project.DataInfo.GetNoneOption(), project.EstimateNone, estResult.Model, userInteraction, applicationSettings.CurrentCulture);
                            }
                            if (optionalFiles != null && optionalFiles.GetFileOption("prob"))
                            {
                                ProbabilityFileWriter.Write(Path.ChangeExtension(project.GetProjectFileName(), null) + "_segment_membership.csv",
                                    estResult.Model, userInteraction, applicationSettings.CurrentCulture);
                            }
                            if (optionalFiles != null && optionalFiles.GetFileOption("indv"))
                            {
                                // The base name without extension is passed on; the layout file
                                // below appends its own suffix to the same base.
                                string filename = Path.ChangeExtension(project.GetProjectFileName(), null);
                                UtilitiesFileWriter.Write(filename, project.AttributeInfo, project.DataInfo.GetNoneOption(),
                                    project.EstimateNone, estResult.Model, userInteraction, applicationSettings.CurrentCulture);

                                // The layout file is produced only when individual utilities are
                                // also requested. Its None flag uses the same condition that added
                                // a None parameter to the count.
                                if (optionalFiles != null && optionalFiles.GetFileOption(".lay"))
                                {
                                    OnlineSimulatorLayoutFileWriter.Create(filename + " Utility layout.labels", "Latent Class",
                                        Path.GetFileNameWithoutExtension(project.GetProjectFileName()), "Respondent", null, null, project.AttributeInfo,
                                        (project.EstimateNone && project.DataInfo.GetNoneOption() != CbcChoiceTaskNoneOption.None));
                                }
                            }

                            result.BuildReport = buildReportGridData;
                            result.Model = estResult.Model;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // This covers token cancellation, a cancelled build and a Cancel answer in the
                // dialog alike; no message is kept.
                result.Status = OperationResultStatus.Cancelled;
                result.Message = null;
            }
            catch (Exception ex)
            {
                // Project validation errors, build errors without a user, data file problems and
                // output writer failures all end up here as an Error result.
                result.Status = OperationResultStatus.Error;
                result.Message = ex.Message;
            }
            finally
            {
                // Delete failures are swallowed so that cleanup cannot replace the outcome already
                // stored in the result.
                if (File.Exists(buildFile))
                {
                    try
                    {
                        File.Delete(buildFile);
                    }
                    catch { }
                }
            }

            // Reached on every path after the try block starts, so callers get a status instead of
            // an exception for failures inside it.
            return result;
        }
    }
}
