/*
 * Runs one HB regression estimation for a model and packages its results into a utility archive.
 * Estimate fills a ModelEstimation from the model settings, the project's variable info and the
 * application settings. It then streams respondents from a Build into a memory-mapped list,
 * stopping at the licensed respondent limit. The filled object is passed to HBRegEngine.Estimate,
 * so the engine reads its properties, and many of them read _model.Settings directly. On success
 * the report, the serialized model, filter summaries and any optional output files the engine
 * produced go into a new archive. The engine's output files are then deleted.
 */
using System.Linq.Expressions;
using BRASATEC.Analysis.Build.HbReg;
using BRASATEC.Analysis.HbReg.Engine;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.HbReg.Utilities;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.Files.Archive;
// ReSharper disable once RedundantUsingDirective
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BRASATEC.Desktop.Data.HbReg.Project
{
    /// <summary>
    /// Instances are created only inside Estimate, which sets the private fields before the engine
    /// reads any property.
    /// </summary>
    public class ModelEstimation : IDataProvider, ISettings, IDisposable
    {
        private IHBRegProject _project;
        private IModel _model;
        private Build _build;
        /// <summary>
        /// Holds the built respondents for the engine to read by index. Dispose releases it.
        /// </summary>
        private MemoryMappedList<BuildRespondent> _respondents;

        public int BurnInIterations => _model.Settings.BurnInIterations;
        public int SavedDrawCount => _model.Settings.SavedDrawDount;
        public bool SaveRandomDraws => _model.Settings.SaveRandomDraws;
        public int SkipDraws => _model.Settings.SkipDraws;
        public int SkipGraph => _model.Settings.SkipGraph;
        public int SkipPrinting => _model.Settings.SkipLog;
        public bool IncludeConstant => _model.Settings.IncludeConstant;
        /// <summary>
        /// Comes from Build.CreateConstraintList using the model's ConstraintInfo, computed once in
        /// Estimate.
        /// </summary>
        public int[][] Constraints { get; private set; }
        public int PriorDegreesOfFreedom => _model.Settings.PriorDegreesOfFreedom;
        public double PriorVariance => _model.Settings.PriorVariance;
        public double TargetAcceptance => _model.Settings.TargetAcceptance;
        public int RandomSeed => _model.Settings.RandomSeed;
        public GraphData GraphData { get; private set; }
        public bool CustomPriorCovarianceMatrix => _model.Settings.UsePriorCovarianceMatrix;
        public BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo.IPriorCovarianceMatrixInfo PriorCovarianceMatrixInfo => _model.Settings.PriorCovarianceMatrixInfo;
        /// <summary>
        /// Each of these seven flags is read in Estimate from the optional-output-file setting with
        /// the same key. The same keys are later looked up in the engine's files dictionary.
        /// </summary>
        public bool CSV { get; private set; }
        public bool DRA { get; private set; }
        public bool STD { get; private set; }
        public bool PRC { get; private set; }
        public bool ALP { get; private set; }
        public bool COV { get; private set; }
        public bool LOG { get; private set; }

        /// <summary>
        /// Set from the number of labels that Build.CreateVariableLabelList produced, so it matches
        /// VariableLabels.
        /// </summary>
        public int VariableCount { get; private set; }
        public IEnumerable<string> VariableLabels { get; private set; }
        public IEnumerable<int> VariableGroups { get; private set; }

        /// <summary>
        /// True only when the alpha matrix type is Covariates. The two covariate members below
        /// count and label the included covariate columns.
        /// </summary>
        public bool UseCovariates => _model.Settings.AlphaMatrixInfo.Type == AlphaMatrixType.Covariates;

        /// <summary>
        /// Counts the intercept plus one column per included non-categorical covariate and
        /// CategoryCount - 1 columns per included categorical one. Example: an included rating plus
        /// an included categorical with 4 categories gives 1 + 1 + 3 = 5.
        /// </summary>
        public int CovariateCount
        {
            get
            {
                int count = 1; // add the number for the intercepts

                foreach (CovariateVariableInfo info in _model.Settings.AlphaMatrixInfo.CovariateInfo)
                {
                    if (info.Include)
                    {
                        // for each variable min 1 variable (e.g. ratings and numerics)
                        // for categorical variables one variable per category
                        count += info.Type == BRASATEC.Data.Abstractions.VariableType.Categorical ? (info.CategoryCount - 1) : 1;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Produces labels in the same order and number as CovariateCount: "Intercept" first, then
        /// the covariates in CovariateInfo order. A categorical labelled Region with 4 categories
        /// adds "Region (1)", "Region (2)" and "Region (3)".
        /// </summary>
        public IEnumerable<string> CovariateLabels
        {
            get
            {
                List<string> list = new List<string>();
                list.Add("Intercept"); // for the intercept

                foreach (CovariateVariableInfo info in _model.Settings.AlphaMatrixInfo.CovariateInfo)
                {
                    if (info.Include)
                    {
                        var variableCount = info.Type == BRASATEC.Data.Abstractions.VariableType.Categorical ? (info.CategoryCount - 1) : 1;
                        // for each variable min 1 variable (e.g. ratings and numerics)
                        for (int i = 0; i < variableCount; i++)
                        {
                            // for categorical variables one variable per category
                            if (info.Type == BRASATEC.Data.Abstractions.VariableType.Categorical)
                            {
                                // the categorical numbers are from 0... so need to add one for humans
                                list.Add(String.Format("{0} ({1})", info.Label, i + 1));
                                // Skips the plain-label add below, so a categorical column gets
                                // only its numbered label.
                                continue;
                            }

                            // not a categorical variable
                            list.Add(info.Label);
                        }
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Equals the number of respondents written during Estimate, which is never more than the
        /// license limit.
        /// </summary>
        public int RespondentCount => _respondents.Count;

        public BuildRespondent GetRespondent(int idx)
        {
            return _respondents[idx];
        }

        public string GetRespondentID(int idx)
        {
            return _respondents[idx].ID;
        }

        /// <summary>
        /// Releases the memory-mapped respondent list. The Build is disposed separately in
        /// Estimate's finally block.
        /// </summary>
        public void Dispose()
        {
            _respondents?.Dispose();
        }

        /// <summary>
        /// Blocks until estimation and archiving finish. An exception is thrown when no respondent
        /// with design rows passes the build.
        /// </summary>
        public static void Estimate(
            ILicenseManager licenseManager,
            IModel model, IHBRegProject project,
            IUtilityManager utilities,
            IApplicationSettings appsettings,
            IHBProgress progress)
        {
            // Caps how many usable respondents are written to the list.
            int respondentLimit = licenseManager.GetLicenseLimit(
                                        ProductCode.HBReg,
                                        LicenseComponent.Respondent);
            // The using disposes the respondent list even if the build or the engine throws.
            using (var estimation = new ModelEstimation())
            {
                estimation._project = project;
                estimation._model = model;
                estimation._respondents = new MemoryMappedList<BuildRespondent>();

                // The label, group and constraint lists are all derived from the same VariableInfo
                // and model, so they stay consistent with one another.
                estimation.VariableLabels = Build.CreateVariableLabelList(estimation._project.VariableInfo, estimation._model);
                estimation.VariableCount = estimation.VariableLabels.Count();
                estimation.VariableGroups = Build.CreateVariableGroupList(estimation._project.VariableInfo, estimation._model);
                estimation.Constraints = Build.CreateConstraintList(estimation._project.VariableInfo, estimation._model, estimation._model.ConstraintInfo);

                // Assumes the settings object implements IGraphData; the direct cast throws
                // otherwise.
                estimation.GraphData = ((IGraphData)appsettings).GraphData;

                var optFiles = appsettings as BRASATEC.Desktop.Application.Abstractions.IOptionalOutputFiles;

                estimation.CSV = optFiles.GetFileOption("CSV");
                estimation.DRA = optFiles.GetFileOption("DRA");
                estimation.STD = optFiles.GetFileOption("STD");
                estimation.PRC = optFiles.GetFileOption("PRC");
                estimation.ALP = optFiles.GetFileOption("ALP");
                estimation.COV = optFiles.GetFileOption("COV");
                estimation.LOG = optFiles.GetFileOption("LOG");

                // Opens the respondent source with the project's data, demographics, task list,
                // respondent filters, alpha matrix settings and variables.
                var build = estimation._build = Build.Open(
                    project.DataInfo,
                    project.DemographicData,
                    project.TaskListInfo,
                    project.RespondentFilterInfo,
                    estimation._model.Settings.AlphaMatrixInfo,
                    project.VariableInfo,
                    estimation._model);

                // The finally block disposes the build whether estimation succeeds or throws.
                try
                {
                    int nRespondentCount = 0;
                    // Disposing the writer at the end of this block finishes writing before the
                    // engine reads the list.
                    using (MemoryMappedListWriter<BuildRespondent> writer = estimation._respondents.GetWriter())
                    {
                        // Reads until EOF. Results with a status other than OK or EOF are skipped
                        // without being counted.
                        BuildRespondentResult buildRespondentResult = build.GetNextRespondent();
                        while (buildRespondentResult.Status !=
                                    BuildRespondentResultStatus.EOF)
                        {
                            if (buildRespondentResult.Status == BuildRespondentResultStatus.OK)
                            {
                                BuildRespondent buildRespondent = buildRespondentResult.Respondent;
                                // Only respondents with a non-null design matrix of at least one
                                // row are stored and counted.
                                if (buildRespondent.X != null && !buildRespondent.X.RowCount().Equals(0))
                                {
                                    writer.Add(buildRespondent);

                                    //check license
                                    nRespondentCount++;
                                    // With a limit of 100, the loop stops right after storing the
                                    // 100th respondent and ignores any that follow.
                                    if (nRespondentCount >= respondentLimit)
                                        break;
                                }
                            }
                            buildRespondentResult = build.GetNextRespondent();
                        }
                    }

                    // Reached with zero when every respondent was filtered out or had no design
                    // rows.
                    if (nRespondentCount == 0)
                    { throw new Exception("There were no respondents included in the build.  Please check task filters, respondent filters, and conditional dependent variables."); }
                    var files = new Dictionary<string, string>();
                    string report = String.Empty;
                    // The engine fills files with output paths keyed by type such as "CSV", and
                    // report with the text report. Archiving happens only on Success.
                    if (HBRegEngine.Estimate(estimation, progress, ref files, ref report)
                          .Status == OperationResultStatus.Success)
                    {

                        var archiveInfo = new UtilityArchiveInfo()
                        {
                            Generator = "HB",
                            Project = Path.GetFileNameWithoutExtension(((IProject)project).GetProjectFileName()),
                            DependentVariable = model.DependentVariable,
                            Created = DateTime.Now
                        };
                        // The label is the dependent variable's label plus the creation time: day
                        // without a leading zero, abbreviated month name, four-digit year, then
                        // 24-hour hours and minutes.
                        string label = String.Format("{0} {1}", project.VariableInfo.GetVariableLabel(model.DependentVariable), archiveInfo.Created.ToString("dMMMyyyy HHmm"));
                        // Removes characters not allowed in file names or paths, since the label
                        // is used to create the archive.
                        label = new string(label.Where(c => !Path.GetInvalidFileNameChars().Contains(c) && !Path.GetInvalidPathChars().Contains(c)).ToArray());
                        // Asks the utility manager for a label that does not collide with an
                        // existing archive.
                        label = utilities.RequestUniqueArchiveLabel(label);

                        using (var archive = utilities.CreateArchive(label))
                        {
                            // The archive always holds the project ID file, the model settings,
                            // report.txt and filters.txt.
                            archive.AddFile(utilities.DefaultProjectIDFile, archiveInfo.ToString(), Encoding.UTF8, null);
                            archive.AddFile(utilities.DefaultSettingsFile, model.SerializeModel(), Encoding.UTF8, null);
                            archive.AddFile("report.txt", report, Encoding.UTF8, null);

                            var filters = new StringBuilder();
                            // Records the task list and respondent filter summaries used for this
                            // run.
                            filters.AppendLine(project.TaskListInfo.GetSummary(true));
                            filters.AppendLine(project.RespondentFilterInfo.GetFilterSummary(shouldAdjust: true, new Legacy.Demographics.DemographicVariableInfoAdapter(project.DemographicData)));
                            archive.AddFile("filters.txt", filters.ToString(), Encoding.UTF8, null);

                            // Each optional output is archived only when the engine reported the
                            // key and the file exists. It is stored under a fixed name.
                            if (files.ContainsKey("CSV") && File.Exists(files["CSV"]))
                                archive.AddFile(files["CSV"], "point_estimates.csv", null);

                            if (files.ContainsKey("DRA") && File.Exists(files["DRA"]))
                                archive.AddFile(files["DRA"], "draws.csv", null);

                            if (files.ContainsKey("STD") && File.Exists(files["STD"]))
                                archive.AddFile(files["STD"], "standard_deviations.csv", null);

                            if (files.ContainsKey("PRC") && File.Exists(files["PRC"]))
                                archive.AddFile(files["PRC"], "priorcovariances.csv", null);

                            if (files.ContainsKey("ALP") && File.Exists(files["ALP"]))
                                archive.AddFile(files["ALP"], "alpha.csv", null);

                            if (files.ContainsKey("COV") && File.Exists(files["COV"]))
                                archive.AddFile(files["COV"], "covariances.csv", null);

                            if (files.ContainsKey("LOG") && File.Exists(files["LOG"]))
                                archive.AddFile(files["LOG"], "log.txt", null);

                            // Writes the archive before the using block disposes it.
                            archive.Save();
                        }

                        // Progress is set to complete and marked finished only in this success
                        // branch.
                        utilities.UpdateStatus();
                        progress.SetStatusMessage(string.Empty, 1.0);
                        progress.Finished(OperationResultStatus.Success);
                    }

                    // Deletes the engine's output files whether or not estimation succeeded, after
                    // they have been copied into the archive. Delete errors are ignored so cleanup
                    // never fails the run.
                    foreach (var file in files.Values)
                    {
                        try { File.Delete(file); }
                        catch { }
                    }
                }
                finally
                {
                    build?.Dispose();
                }
            }
        }
    }
}
