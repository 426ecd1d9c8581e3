/*
 * Tests for the regression project. Each test writes a seeded CSV of respondents' ratings into its
 * own temporary folder and creates a project from it. It then either saves and reopens the project
 * or estimates a model through the shared Estimate helper. Estimate marks Liking as dependent,
 * codes Brand as dummy and Size as linear, unlocks licenses, runs the engine with the Progress
 * recorder and leaves a .util archive in a Utilities subfolder. PointEstimates reads that archive
 * back, so it only works after an estimation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BRASATEC.Analysis.HbReg.Engine;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.HbReg.Project;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Files.Archive;
using BRASATEC.Shared.OperationResult;
using Prism.Events;
using Xunit;

namespace BRASATEC.Tests
{
    public class HbRegProjectTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder keeps each test instance apart, because file names such as data.csv
        /// and data.hbreg are fixed.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "hbregproject_" + Guid.NewGuid().ToString("N"));
        private readonly Settings _settings = new Settings();

        public HbRegProjectTests() => Directory.CreateDirectory(_dir);

        /// <summary>
        /// The recursive delete removes the project, the data and the Utilities output together,
        /// and throws if a file is still held open.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>Stands in for the program's settings (the HB-Reg ApplicationSettings): every output file on.</summary>
        private class Settings : IApplicationSettings, IOptionalOutputFiles, IGraphData
        {
            public CultureInfo CurrentCulture { get; set; } = CultureInfo.InvariantCulture;
            public object GetSetting(string name) => null;
            public IEnumerable<string> FileExtensions => new[] { "CSV", "DRA", "STD", "PRC", "ALP", "COV", "LOG" };
            public bool GetFileOption(string fileExtension) => true;
            public void SetFileOption(string fileExtension, bool include) { }
            public GraphData GraphData => GraphData.Normal;
        }

        /// <summary>
        /// Keeps only the final status passed to Finished and ignores every other callback;
        /// CheckForCancel returning false never asks the estimation to stop.
        /// </summary>
        private class Progress : IHBProgress
        {
            public OperationResultStatus? Result;
            public void Start() { }
            public void Abort(string reason) { }
            public void SetGraphLegendText(string legend, string horizontalAxis, string verticalAxis) { }
            public void SetGraphXScale(int convergenceIteration, int totalIterations) { }
            public void SetGraphingSkipFactor(int skip) { }
            public void SetGraphStatistics(string statistics) { }
            public void SetVariableLabels(string[] labels) { }
            public void SetGraphUtilities(int iteration, double[] graphUtilities, double[] displayUtilities) { }
            public void SetStatusMessage(string message, double progress) { }
            public bool CheckForCancel() => false;
            public void Finished(OperationResultStatus result) => Result = result;
        }

        // Liking = 2 + (Brand 2: 1, Brand 3: -1) + 1.5 Size per respondent, betas varied a little, plus noise.
        private string WriteData(int respondents)
        {
            // The fixed seed makes the data, and so the recovered means, the same on every run.
            var rnd = new Random(7);
            var csv = new StringBuilder("RespID,Brand,Size,Liking\n");
            for (int r = 1; r <= respondents; r++)
            {
                double[] beta = { 2, 1, -1, 1.5 };
                // Each respondent's betas move by at most ±0.1 around the population values, so
                // their average stays close to 2, 1, -1 and 1.5.
                beta = beta.Select(b => b + 0.2 * (rnd.NextDouble() - 0.5)).ToArray();
                for (int t = 0; t < 12; t++)
                {
                    // Brand cycles 1, 2, 3 over the twelve tasks (task 4 gives 4 % 3 + 1 = 2), so
                    // each brand appears four times per respondent.
                    int brand = t % 3 + 1;
                    double size = Math.Round(rnd.NextDouble() * 4, 2);
                    // Brand 1 adds nothing, as the reference level under dummy coding, and the
                    // noise lies within ±0.15. With the unperturbed betas, brand 3 and size 2 give
                    // 2 - 1 + 3 = 4 before noise.
                    double y = beta[0] + (brand == 2 ? beta[1] : brand == 3 ? beta[2] : 0) + beta[3] * size + 0.3 * (rnd.NextDouble() - 0.5);
                    // Invariant culture keeps the decimal point a period whatever the machine's
                    // culture, so the values parse back as numbers.
                    csv.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2},{3:F4}\n", r, brand, size, y);
                }
            }
            string file = Path.Combine(_dir, "data.csv");
            File.WriteAllText(file, csv.ToString());
            return file;
        }

        private async Task Estimate(IHBRegProject project, int burnIn, int draws, Progress progress)
        {
            var vars = project.VariableInfo;
            int dv = vars.GetVariableIndex("Liking");
            vars.SetVariableType(dv, HbRegVariableType.Dependent);
            var model = project.ModelManager.GetModel(dv, vars, false);
            // These two specifications produce the Constant, Brand: Category 2, Brand: Category 3
            // and Size columns checked in the point estimates.
            model.AddVariableSpec(vars.GetVariableIndex("Brand"), AttributeCodingMethod.Dummy);
            model.AddVariableSpec(vars.GetVariableIndex("Size"), AttributeCodingMethod.Linear);
            model.Settings.BurnInIterations = burnIn;
            model.Settings.SavedDrawDount = draws;
            model.Settings.SkipDraws = 1;
            model.Settings.SaveRandomDraws = true;
            string[] errors = null;
            // Estimation only starts on a model that validates; if it does not, errors receives
            // the messages.
            Assert.True(project.ModelManager.IsModelValid(dv, vars, ref errors));

            // With throwExceptions set, a refused license server still yields the demonstration
            // limits tested in LicensingTests, which cap estimation at 50 respondents.
            var licenses = new LicenseManager(new Licensing(throwExceptions: true), new EventAggregator());
            await licenses.UpdateLicensesAsync();
            // The model is fetched again, now with true as the last argument. Callers read
            // progress.Result right after this returns, so the run is expected to finish inside
            // the call.
            ModelEstimation.Estimate(licenses, project.ModelManager.GetModel(dv, vars, true), project, project.UtilityManager, _settings, progress);
        }

        private string[] PointEstimates(IHBRegProject project)
        {
            // Single throws unless exactly one .util archive exists, so a second estimation in the
            // same folder would break this lookup.
            string archive = Directory.GetFiles(Path.Combine(_dir, "Utilities"), "*.util").Single();
            // Splitting on both CR and LF, with empty entries removed, handles either line ending
            // and leaves one entry per CSV row.
            return BRASATECArchive.ExtractFileContents(archive, "point_estimates.csv").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public async Task CreatedProjectSavesReopensAndEstimatesKnownBetas()
        {
            // Create takes the data file path, and Save writes data.hbreg beside it, named after
            // the data file.
            var created = HBRegProject.Create(WriteData(40), null, null, null, _settings);
            Assert.True(created.Save());
            Assert.True(File.Exists(Path.Combine(_dir, "data.hbreg")));

            var project = HBRegProject.OpenProject(Path.Combine(_dir, "data.hbreg"), null, null, _settings);
            // Brand, variable 0, has three distinct values in the data and so three categories
            // after reopening.
            Assert.Equal(3, project.VariableInfo.GetVariableCategoryCount(0));
            var progress = new Progress();
            await Estimate(project, 400, 200, progress);

            Assert.Equal(OperationResultStatus.Success, progress.Result);
            // Except yields the expected names missing from the archive. An empty result means all
            // ten are present, while extra entries are allowed.
            string archive = Directory.GetFiles(Path.Combine(_dir, "Utilities"), "*.util").Single();
            using (var zip = BRASATECArchive.Open(archive))
                Assert.Empty(new[] { "point_estimates.csv", "draws.csv", "standard_deviations.csv", "priorcovariances.csv", "alpha.csv", "covariances.csv", "log.txt", "report.txt", "settings.xml", "projectid.xml" }.Except(zip.FileList));

            string[] lines = PointEstimates(project);
            Assert.Equal("Respondent,Constant,Brand: Category 2,Brand: Category 3,Size", lines[0]);
            // A header plus one row per respondent; 40 respondents is under the demonstration
            // limit, so there are 41 lines.
            Assert.Equal(41, lines.Length);
            // Columns 1 to 4 skip the Respondent id, and each mean averages one coefficient over
            // all 40 respondent rows.
            double[] mean = Enumerable.Range(1, 4).Select(c => lines.Skip(1).Average(l => double.Parse(l.Split(',')[c], CultureInfo.InvariantCulture))).ToArray();
            double[] known = { 2, 1, -1, 1.5 };
            for (int c = 0; c < 4; c++)
                Assert.InRange(mean[c], known[c] - 0.15, known[c] + 0.15);
        }

        [Fact]
        public void EditedPriorCovarianceMatrixMarksTheProjectDirtyAndIsSaved()
        {
            var project = HBRegProject.Create(WriteData(4), null, null, null, _settings);
            int dv = project.VariableInfo.GetVariableIndex("Liking");
            project.VariableInfo.SetVariableType(dv, HbRegVariableType.Dependent);
            var model = project.ModelManager.GetModel(dv, project.VariableInfo, false);
            // Turning the prior covariance on before the first save leaves the matrix edit as the
            // only change after it.
            model.Settings.UsePriorCovarianceMatrix = true;
            project.Save();
            // Saving clears the dirty flag, so the next assertion shows that the matrix edit alone
            // sets it.
            Assert.False(project.IsDirty);
            model.Settings.PriorCovarianceMatrixInfo.SetPriorCovarianceMatrix(new[,] { { 2.0, 0.5 }, { 0.5, 3.0 } });
            Assert.True(project.IsDirty);
            project.Save();

            var opened = HBRegProject.OpenProject(Path.Combine(_dir, "data.hbreg"), null, null, _settings);
            // Reopening from disk shows the matrix was written to the file, not just held in
            // memory.
            Assert.Equal(new[,] { { 2.0, 0.5 }, { 0.5, 3.0 } }, opened.ModelManager.GetModel(dv, opened.VariableInfo, false).Settings.PriorCovarianceMatrixInfo.GetPriorCovarianceMatrix());
        }

        [Fact]
        public async Task DemonstrationEstimatesOnlyFiftyRespondents()
        {
            var project = HBRegProject.Create(WriteData(60), null, null, null, _settings);
            project.Save();
            await Estimate(project, 2, 2, new Progress());
            // 60 respondents are written, but only a header plus 50 rows come back, the
            // demonstration limit. Two burn-in iterations and two draws keep the run short.
            Assert.Equal(51, PointEstimates(project).Length);
        }
    }
}
