/*
 * Tests for latent class estimation on choice data. Project writes a seeded CSV in which two
 * halves of the respondents prefer opposite levels, then creates and saves a project allowing one
 * or two groups. Engine runs the estimator directly on a build file to check segment recovery,
 * constraints and report text. Estimate runs the full project pipeline to check output files,
 * error handling and the demonstration limit. Two further tests cover saving, reopening and
 * closing the project form, and each instance works in its own temporary folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.Cbc.LatentClass.Project;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.WinForms.LatentClass.App;
using BRASATEC.Shared.OperationResult;
using Prism.Events;
using Xunit;

namespace BRASATEC.Tests
{
    public class LatentClassTests : IDisposable
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly string _dir = Path.Combine(Path.GetTempPath(), "lclass_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Licensing(false) leaves the demonstration limits in place, which the fifty-respondent
        /// test relies on.
        /// </summary>
        readonly ILicenseManager _licenses = new LicenseManager(new Licensing(false), new EventAggregator());

        public LatentClassTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        class Settings : IApplicationSettings
        {
            public CultureInfo CurrentCulture { get; set; } = Inv;
            public object GetSetting(string name) => null;
        }

        /// <summary>
        /// Single CSV choice data, 12 tasks of 3 concepts: the first half of the respondents prefers
        /// level 1 of both attributes (utilities 2, 0, -2), the second half level 3.
        /// </summary>
        ILClassProject Project(int respondents)
        {
            // The fixed seed keeps the choices reproducible, so segment recovery does not vary
            // between runs.
            var random = new Random(7);
            var sb = new StringBuilder("Respondent,Task,Concept,Brand,Colour,Response\n");
            for (int r = 1; r <= respondents; r++)
            {
                // Integer division splits the respondents: with 40, ids 1 to 20 get +1 and ids 21
                // to 40 get -1.
                double sign = r <= respondents / 2 ? 1 : -1;
                for (int t = 1; t <= 12; t++)
                {
                    // Each concept draws a level from 1 to 3 for Brand and for Colour, since the
                    // upper bound of Next is exclusive.
                    var concepts = Enumerable.Range(0, 3).Select(c => new[] { random.Next(1, 4), random.Next(1, 4) }).ToArray();
                    // 4 - 2 * level gives 2, 0 and -2 for levels 1, 2 and 3; the sign reverses
                    // them for the second half, and exp turns the summed utility into a logit
                    // weight.
                    var weights = concepts.Select(c => Math.Exp(sign * (4 - 2 * c[0] + 4 - 2 * c[1]))).ToArray();
                    // Subtracting the weights in turn from a draw within their total picks a
                    // concept with probability proportional to its weight. For example, weights 1,
                    // 2, 3 and a draw of 2.5 leave 1.5 and then -0.5, so index 1 is chosen.
                    double draw = random.NextDouble() * weights.Sum();
                    int chosen = 0;
                    while ((draw -= weights[chosen]) > 0) chosen++;
                    for (int c = 0; c < 3; c++)
                        sb.AppendFormat("{0},{1},{2},{3},{4},{5}\n", r, t, c + 1, concepts[c][0], concepts[c][1], c == chosen ? 1 : 0);
                }
            }
            var file = Path.Combine(_dir, "study.csv");
            File.WriteAllText(file, sb.ToString());
            // A single CSV file, one response per task and no None option; the Engine build below
            // uses the same options.
            var project = LClassProject.CreateProject(DataFileTypes.SingleCsv, file, null, CbcChoiceTaskNoneOption.NoNone, CbcChoiceTaskResponseType.PerTask, new Settings(), new EventAggregator());
            // Allowing 1 to 2 groups yields a 1-group and a 2-group solution, as the solutions
            // file check counts.
            project.MinGroups = 1;
            project.MaxGroups = 2;
            // Saving writes the project file that ProjectSavesAndOpens and the form test reopen.
            project.Save();
            return project;
        }

        /// <summary>Estimates with the program's own settings (all output files on).</summary>
        ProjectEstimationResult Estimate(ILClassProject project) =>
            ProjectEstimation.EstimateProjectAsync(_licenses, project, null, new BRASATEC.Desktop.WinForms.LatentClass.App.ApplicationSettings { CurrentCulture = Inv },
                null, CancellationToken.None).GetAwaiter().GetResult();

        /// <summary>Runs the engine straight on a build of the project's data.</summary>
        ICbcLatentClassResults Engine(ILClassProject project)
        {
            // The build file is written into the test folder and read back by the data provider
            // below.
            var build = Path.Combine(_dir, "study.bld");
            using (var writer = new CbcBuildFileWriter(build, project.AttributeInfo, CbcChoiceTaskNoneOption.NoNone, VariableCodingMethod.DummyEffects, false, project.TaskListInfo, CbcChoiceTaskResponseType.PerTask, 0, null))
            {
                // Respondents are read until ReadNextRespondent returns null, each is added with
                // weight 1.0, and the data file is closed before the build ends.
                project.DataInfo.OpenDataFile();
                for (var r = project.DataInfo.ReadNextRespondent(); r != null; r = project.DataInfo.ReadNextRespondent())
                    writer.AddRespondent(r, 1.0);
                project.DataInfo.CloseDataFile();
                // EndBuild completes the file inside the using block, so the writer is disposed
                // before the provider opens it.
                writer.EndBuild(true, null, CancellationToken.None);
            }
            // The adapter hands the project's settings, including any constraints a test has set,
            // to both the provider and the engine.
            var settings = new SettingsAdapter(project);
            using (var provider = new CbcLatentClassBuildFileDataProvider(build, settings))
            {
                // Blocks on the asynchronous estimate; any status other than Success fails the
                // test before the model is returned.
                var result = new CbcLatentClass(provider, settings).Estimate(null, CancellationToken.None).GetAwaiter().GetResult();
                Assert.Equal(OperationResultStatus.Success, result.Status);
                return result.Model;
            }
        }

        [Fact]
        public void EngineRecoversTwoSegments()
        {
            var model = Engine(Project(40));
            // Group numbers are one-based and are read here from the 2-group solution.
            var groups = Enumerable.Range(0, 40).Select(i => model.GetRespondentResults(i, 2).Group).ToArray();
            int first = groups[0];
            // Allows one misclassified respondent per half: at least 19 of the first 20 share the
            // first respondent's group, and at least 19 of the last 20 do not.
            Assert.True(groups.Take(20).Count(g => g == first) >= 19 && groups.Skip(20).Count(g => g != first) >= 19);
            model.GetSolution(2, out var utilities, out var effects, out var shares);
            // Brand: levels 1..3, then Colour
            Assert.True(utilities[first - 1][0] > 1 && utilities[first - 1][2] < -1);
            // 2 - first is the other group's index (first 1 gives 1, first 2 gives 0), where the
            // signs are reversed.
            Assert.True(utilities[2 - first][0] < -1 && utilities[2 - first][2] > 1);
            // The group shares must sum to 1 to six decimal places.
            Assert.Equal(1.0, shares.Sum(), 6);
        }

        [Fact]
        public void LevelConstraintsAndCommonScaleHold()
        {
            var project = Project(40);
            project.UseConstraints = true;
            // The constraint on attribute 0 goes against the first half's preference, so the
            // assertion below can only hold if the engine enforces it.
            project.ConstraintInfo.AddLevelConstraint(0, 2, 0);
            project.UseScaleConstraints = true;
            project.DisplayRescaledUtils = true;
            project.TabulateSolutions = true;
            var model = Engine(project);
            model.GetSolution(2, out var utilities, out var effects, out _);
            // The 1e-9 slack allows for rounding when the constraint binds at equality.
            Assert.All(utilities, u => Assert.True(u[2] >= u[0] - 1e-9));
            // With a common scale, the two groups' effect vectors have the same Euclidean length,
            // compared to six decimals.
            Assert.Equal(Math.Sqrt(effects[0].Sum(v => v * v)), Math.Sqrt(effects[1].Sum(v => v * v)), 6);
            Assert.Contains("Attribute importances", model.Report);
            Assert.Contains("Tabulation of the 1-group solution", model.Report);
        }

        [Fact]
        public void ProjectSavesAndOpens()
        {
            var project = Project(10);
            project.NumReplications = 3;
            project.UseRespondentFilter = true;
            project.Save();
            var opened = LClassProject.OpenProject(project.GetProjectFileName(), null, new Settings(), new EventAggregator());
            Assert.False(opened.IsDirty);
            // The group range set in Project and the replications set here come back as 1, 2 and
            // 3.
            Assert.Equal(new[] { 1, 2, 3 }, new[] { opened.MinGroups, opened.MaxGroups, opened.NumReplications });
            Assert.True(opened.RespondentFilterInfo.Enabled);
            // The data file is kept as the full path in the test folder.
            Assert.Equal(Path.Combine(_dir, "study.csv"), opened.DataInfo.GetDataFile());
            Assert.Equal("Brand", opened.AttributeInfo[0].Label);
            // Twelve tasks per respondent in the data give twelve entries in the task list.
            Assert.Equal(12, opened.TaskListInfo.Count);
        }

        [Fact]
        public void EstimateProjectWritesTheOutputFiles()
        {
            var project = Project(20);
            var result = Estimate(project);
            Assert.Equal(OperationResultStatus.Success, result.Status);
            var solutions = File.ReadAllLines(Path.Combine(_dir, "study_solutions.csv"));
            // A first line, one row for the 1-group solution and two rows for the 2-group
            // solution.
            Assert.Equal(1 + 1 + 2, solutions.Length);
            // Each row holds three leading fields plus one per level: six levels from two
            // attributes with three levels each.
            Assert.All(solutions, line => Assert.Equal(3 + 6, line.Split(',').Length));
            // One line for each of the 20 respondents plus a first line.
            Assert.Equal(21, File.ReadAllLines(Path.Combine(_dir, "study_segment_membership.csv")).Length);
            Assert.Equal("Respondent,Brand: Level 1,Brand: Level 2,Brand: Level 3,Colour: Level 1,Colour: Level 2,Colour: Level 3",
                File.ReadLines(Path.Combine(_dir, "study_2_groups_individual_utilities.csv")).First());
            Assert.True(File.Exists(Path.Combine(_dir, "study Utility layout.labels")));
        }

        [Fact]
        public void ClosingAChangedProjectWithYesSavesItAndStopsTheTimers()
        {
            var file = Project(4).GetProjectFileName();
            var form = new ProjectForm();
            form.OpenProject(file);
            form.Show();
            // DoEvents lets the shown form process its pending messages before the test reads its
            // fields.
            Application.DoEvents();
            // Local helper that reads a private field of the form by reflection.
            T Field<T>(string name) => (T)typeof(ProjectForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // Changing the notes leaves the project with unsaved changes, so closing asks whether
            // to save.
            Field<ILClassProject>("_project").SetNotes("changed");
            // Close blocks while the Save Project dialog is shown modally. A timer enabled
            // beforehand ticks on that dialog's message loop and answers it within about 200 ms.
            using (var answer = new System.Windows.Forms.Timer { Interval = 200, Enabled = true })
            {
                // Setting DialogResult on a modal form closes it, and matching the title picks
                // only the save prompt.
                answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Text == "Save Project").ToList().ForEach(f => f.DialogResult = DialogResult.Yes);
                form.Close();
            }
            Assert.True(form.IsDisposed);
            // Both timers must be stopped once the form is closed, not just the form disposed.
            Assert.False(Field<System.Windows.Forms.Timer>("_timerUpdate").Enabled || Field<System.Windows.Forms.Timer>("_timerQueryError").Enabled);
            // The notes text reaching the file shows that answering Yes saved the project.
            Assert.Contains("changed", File.ReadAllText(file));
        }

        [Fact]
        public void EstimationStopsOnProjectErrors()
        {
            var project = Project(10);
            // A minimum of 3 above the maximum of 2 set in Project is a project error, so
            // estimation returns Error with a message instead of running.
            project.MinGroups = 3;
            var result = Estimate(project);
            Assert.Equal(OperationResultStatus.Error, result.Status);
            Assert.Contains("minimum number of groups", result.Message);
        }

        [Fact]
        public void DemonstrationModeReadsFiftyRespondents()
        {
            // The data has 60 respondents but only 50 are read, and the build report states the
            // limit.
            var result = Estimate(Project(60));
            Assert.Equal(50, result.Model.RespondentCount);
            Assert.Contains("Demonstration mode is limited to 50 respondents", result.BuildReport.ToString());
        }
    }
}
