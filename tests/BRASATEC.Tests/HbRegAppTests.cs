/*
 * Covers the HB regression application: settings saved to and loaded from an XML file, a full
 * estimation run started from the EstimationQueue's context menu, and FiltersView restoring
 * defaults. Each instance has its own temporary folder. Settings points the settings file there,
 * and CreateProject writes generated data there and builds a project from it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.HbReg.Project;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.WinForms.HbReg.App;
using Prism.Events;
using Xunit;

namespace BRASATEC.Tests
{
    public class HbRegAppTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "hbregapp_" + Guid.NewGuid().ToString("N"));

        public HbRegAppTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>Settings kept in the test folder: under the test runner the program's path has no version folder.</summary>
        private ApplicationSettings Settings()
        {
            var settings = new ApplicationSettings();
            // The private _settingsFile field is replaced by reflection, so Save and Load use this
            // path inside the folder.
            typeof(ApplicationSettings).GetField("_settingsFile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, Path.Combine(_dir, "HBRegSettings.xml"));
            return settings;
        }

        // 20 respondents, 6 tasks: Liking = 2 + Brand 2 + 0.5 Size, with a little noise.
        private IHBRegProject CreateProject(ApplicationSettings settings)
        {
            // The fixed seed 5 makes the data, and so the estimated utilities, the same on every
            // run.
            var rnd = new Random(5);
            var csv = new StringBuilder("RespID,Brand,Size,Liking\n");
            for (int r = 1; r <= 20; r++)
                for (int t = 0; t < 6; t++)
                {
                    // Brand alternates 1, 2 across tasks, and Size is the task index plus a draw
                    // in [0, 1). For task 1, brand 2 with a draw of 0.4: Liking = 2 + 1 + 0.5 ×
                    // 1.4 = 3.7, plus up to 0.1 noise.
                    int brand = t % 2 + 1;
                    double size = t + rnd.NextDouble();
                    csv.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2:F2},{3:F3}\n", r, brand, size, 2 + (brand == 2 ? 1 : 0) + 0.5 * size + 0.1 * rnd.NextDouble());
                }
            string file = Path.Combine(_dir, "data.csv");
            File.WriteAllText(file, csv.ToString());
            return HBRegProject.Create(file, null, null, null, settings);
        }

        [Fact]
        public void SettingsSaveAndLoadBackFileOptionsAndGraphData()
        {
            var settings = Settings();
            settings.ProjectFolder = _dir;
            settings.GraphData = GraphData.ExpAverages;
            settings.StartupOption = StartupOption.DoNotShowPage;
            settings.SetFileOption("DRA", true);
            // File option keys match without regard to case, so cov is read back as COV. CSV was
            // never set and reads true.
            settings.SetFileOption("cov", false);
            Assert.True(settings.Save());

            var read = Settings();
            Assert.True(read.Load());
            Assert.Equal(_dir, read.GetSetting("ProjectFolder"));
            Assert.Equal(GraphData.ExpAverages, ((IGraphData)read).GraphData);
            Assert.Equal(StartupOption.DoNotShowPage, read.StartupOption);
            Assert.True(read.GetFileOption("DRA"));
            Assert.False(read.GetFileOption("COV"));
            Assert.True(read.GetFileOption("CSV"));
            // An unknown setting name returns null rather than throwing.
            Assert.Null(read.GetSetting("NoSuchSetting"));
        }

        [Fact]
        public async Task QueueEstimatesModelToCompletionAndReportsIt()
        {
            var settings = new ApplicationSettings();
            var project = CreateProject(settings);
            var vars = project.VariableInfo;
            // Column 2, Liking, is the dependent variable. Brand is dummy coded and Size linear.
            vars.SetVariableType(2, HbRegVariableType.Dependent);
            var model = project.ModelManager.GetModel(2, vars, false);
            model.AddVariableSpec(0, AttributeCodingMethod.Dummy);
            model.AddVariableSpec(1, AttributeCodingMethod.Linear);
            // Short burn-in and few saved draws keep the run quick.
            model.Settings.BurnInIterations = 100;
            model.Settings.SavedDrawDount = 50;
            model.Settings.SkipDraws = 1;
            var licenses = new LicenseManager(new Licensing(throwExceptions: true), new EventAggregator());
            // ModelEstimation is handed the license manager, so its licenses are updated before
            // estimating.
            await licenses.UpdateLicensesAsync();

            using (var queue = new EstimationQueue())
            {
                // Reading Handle forces the control's window handle to be created.
                Assert.NotEqual(IntPtr.Zero, queue.Handle);
                queue.Initialize(vars);
                queue.HBEstimationItemClicked += (dv, progress) =>
                    ModelEstimation.Estimate(licenses, project.ModelManager.GetModel(dv, vars, true), project, project.UtilityManager, settings, progress);
                // The first menu item raises HBEstimationItemClicked, and the next assertions
                // expect the run to be finished when PerformClick returns.
                queue.ContextMenuStrip.Items[0].PerformClick();

                Assert.StartsWith("Finished at", queue.Items[0].SubItems[2].Text);
                Assert.Equal(0, queue.NumEstimatingRuns);
                var report = queue.GetReport(0);
                Assert.Equal(new[] { "Constant", "Brand: Category 2", "Size" }, report.HBUtilityLabels);
                // In the data, brand 2 adds 1 to Liking, so its utility should land near 1.
                Assert.InRange(report.HBUtilities[1], 0.7, 1.3);
                Assert.Equal(new Size(300, 200), report.GetHBGraph(new Size(300, 200)).Size);
            }
            // The finished run leaves exactly one archived utility set.
            Assert.Single(project.UtilityManager.ArchiveList);
        }

        [Fact]
        public void FiltersRestoreDefaultsIncludesAllTasksAndDropsFilters()
        {
            var project = CreateProject(new ApplicationSettings());
            using (var view = new FiltersView())
            {
                view.Initialize(project);
                // A task is excluded and a filter is switched on after Initialize, so
                // RestoreDefaults must undo both on the live project.
                project.TaskListInfo.SetIncludeTask(3, false);
                project.RespondentFilterInfo.AddRespondentFilter(1, RespondentFilterComparator.Equal, 1);
                project.UseRespondentFilter = true;

                view.RestoreDefaults();
            }
            Assert.True(project.TaskListInfo.GetIncludeTask(3));
            Assert.Equal(0, project.RespondentFilterInfo.FilterCount);
            Assert.False(project.UseRespondentFilter);
        }
    }
}
