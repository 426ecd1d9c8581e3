/*
 * Runs the cluster project end to end on throwaway files in a temporary folder. Synthetic CSV data
 * is written, a project is created from it and saved, and then the project is reopened, checked
 * for errors or estimated. The tests then read back the output files named after the project. The
 * constructor creates a fresh folder for each test, and Dispose deletes it with everything in it.
 * A recording Ui stub captures messages so tests can assert on dialogs without showing any, and
 * the last two tests drive the WinForms settings views and MDI Tools menu merging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cluster.Project;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Cluster.App;
using Prism.Events;
using Xunit;

namespace BRASATEC.Tests
{
    public class ClusterTests : IDisposable
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and tests
        /// never see each other's files.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "cluster_" + Guid.NewGuid().ToString("N"));
        readonly ILicenseManager _licenses = new LicenseManager(new Licensing(false), new EventAggregator());
        /// <summary>
        /// Shared by every call within one test; the error-check test uses Single on its messages,
        /// so exactly one message may be recorded there.
        /// </summary>
        readonly Ui _ui = new Ui();

        public ClusterTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Answers every prompt without showing UI: the message overload records the text and
        /// returns OK, the dialog-type overload returns OK unrecorded, and the choice overloads
        /// pick index 0.
        /// </summary>
        class Ui : IUserInteraction
        {
            public readonly List<string> Messages = new List<string>();
            public UserInteractionResult Present(string message, string caption, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null) { Messages.Add(message); return UserInteractionResult.OK; }
            public UserInteractionResult Present(string dialogType, object data, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null) => UserInteractionResult.OK;
            public int Present(string message, string caption, params string[] choiceOptions) => 0;
            public int Present(object ownerWindow, string message, string caption, params string[] choiceOptions) => 0;
        }

        /// <summary>
        /// Passed to every Estimate call: invariant culture, and all four output flags on so the
        /// group means, membership, ensemble and log files exist for the tests to read.
        /// </summary>
        class Settings : IApplicationSettings, IOutputFileOptions
        {
            public CultureInfo CurrentCulture { get; set; } = Inv;
            /// <summary>
            /// Returns false for every setting name, not only the one noted.
            /// </summary>
            public object GetSetting(string name) => false; // ShowBuildWindow
            public bool WriteGroupMeans { get; set; } = true;
            public bool WriteGroupMembership { get; set; } = true;
            public bool WriteEnsemble { get; set; } = true;
            public bool WriteLog { get; set; } = true;
        }

        string Write(string name, string text)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Cases around three centres, the first row a header.</summary>
        string DataFile(string name, int cases)
        {
            // Row i gets ID 100+i and is grouped by i % 3: i=1 gives 101,6,9,1, i=2 gives
            // 102,10,0,9 and i=3 gives 103,1,4,3, so the residues 1, 2 and 0 sit near
            // Price/Quality (5,10), (10,0) and (0,5), shifted by i % 2.
            var rows = Enumerable.Range(1, cases).Select(i => string.Format(Inv, "{0},{1},{2},{3}", 100 + i, 5 * (i % 3) + i % 2, 5 * ((i + 1) % 3) - i % 2, i % 3 == 2 ? 9 : i % 4));
            // The header row makes Case the ID column rather than a variable, leaving three
            // variables.
            return Write(name, "Case,Price,Quality,Service\n" + string.Join("\n", rows) + "\n");
        }

        /// <summary>
        /// Creates a project from one data file, applies the optional edits, then saves, because
        /// Open and Estimate both work from the .ccea file on disk.
        /// </summary>
        IClusterProject Saved(string data, Action<IClusterProject> edit = null)
        {
            var project = ClusterProject.Create(new[] { data }, false, null, Inv);
            edit?.Invoke(project);
            project.Save();
            return project;
        }

        /// <summary>
        /// Estimate is given the saved file name rather than the project object, so any edit must
        /// be saved first; a null ui is used by tests that run without dialogs.
        /// </summary>
        bool Estimate(IClusterProject project, IUserInteraction ui = null) =>
            ClusterProject.Estimate(_licenses, project.GetProjectFileName(), true, false, new DummyClusterStatus(), null, ui, Inv, new Settings());

        /// <summary>
        /// Output files sit beside the project: the extension is stripped and the suffix appended,
        /// so study.ccea with "_groups.csv" reads study_groups.csv.
        /// </summary>
        string[] Lines(IClusterProject project, string suffix) => File.ReadAllLines(Path.ChangeExtension(project.GetProjectFileName(), null) + suffix);

        [Fact]
        public void CreateBuildsOneIncludedFilterPerColumn()
        {
            var data = DataFile("study.csv", 12);
            var project = ClusterProject.Create(new[] { data }, false, null, Inv);
            string label = null;
            // The project file takes the data file's folder and name with a .ccea extension.
            Assert.Equal(Path.Combine(_dir, "study.ccea"), project.GetProjectFileName());
            // Three filters, not four, because Case is the ID column.
            Assert.Equal(3, project.GetNumVarFilters());
            // Filter indices are zero-based, so 2 is Service, the fourth CSV column.
            Assert.True(project.GetIncludeVariable(2, ref label));
            Assert.Equal("Service", label);
            // A new project starts dirty, and nothing is written until Save.
            Assert.True(((ISupportDirtyEvents)project).IsDirty);
            Assert.False(File.Exists(project.GetProjectFileName()));
        }

        [Fact]
        public void SaveAsAndOpenKeepEverySetting()
        {
            var project = Saved(DataFile("study.csv", 12), p =>
            {
                p.SetIncludeVariable(1, false);
                p.SetMinGroups(3);
                p.SetOutlierDistance(2.5);
                p.SetClusterMethod(ClusterMethod.Ensemble);
                p.SetStartingStrategy(StartingStrategy.Density);
                // Removing run 0 and adding one keeps the count at 70 and puts the new run last,
                // where it is read back below.
                p.RemoveEnsembleRun(0);
                p.AddEnsembleRun(4, HierarchicalLinkageMethod.Single);
                p.SetNotes("first try");
            });
            Assert.False(project.SaveAs(Path.Combine(_dir, "copy.ccea")));
            var root = XElement.Load(project.GetProjectFileName());
            Assert.Equal(XName.Get("ClusterProjectParams_v3_1_0", "ClusterProject"), root.Name);
            // The project stores the data file as a bare name, while GetDataFile after Open
            // returns the full path in the project folder.
            Assert.Equal("study.csv", root.Element(XName.Get("DataFile", "ClusterProject")).Value);

            var opened = ClusterProject.Open(project.GetProjectFileName(), _ui);
            int value = 0, def = 0, min = 0, max = 0, groups = 0;
            double distance = 0, d = 0;
            string label = null;
            var linkage = HierarchicalLinkageMethod.Average;
            var method = ClusterMethod.KMeans;
            var start = StartingStrategy.Mixed;
            // The ref getters fill value, default, minimum and maximum; the distance call reuses d
            // for the three it ignores.
            opened.GetMinGroups(ref value, ref def, ref min, ref max);
            opened.GetOutlierDistance(ref distance, ref d, ref d, ref d);
            opened.GetEnsembleRunInfo(opened.GetNumEnsembleRuns() - 1, ref groups, ref linkage);
            // def is 2, the default minimum number of groups.
            Assert.Equal((3, 2, 2.5, 70, 4, HierarchicalLinkageMethod.Single), (value, def, distance, opened.GetNumEnsembleRuns(), groups, linkage));
            Assert.False(opened.GetIncludeVariable(1, ref label));
            Assert.Equal((ClusterMethod.Ensemble, StartingStrategy.Density), (opened.GetClusterMethod(ref method), opened.GetStartingStrategy(ref start)));
            Assert.Equal(("first try", Path.Combine(_dir, "study.csv")), (opened.GetNotes(), opened.GetDataFile()));
            // A project just opened from a current-format file is clean.
            Assert.False(((ISupportDirtyEvents)opened).IsDirty);
        }

        [Fact]
        public void OpeningAVersion30ProjectWarnsAndLoadsDirty()
        {
            // Written so that the data file the old project names exists.
            DataFile("old.csv", 12);
            // A 3.0-format file: root CCAProjectParams_v3_0_0 in namespace CCAProject, holding
            // only the data file and the group limits.
            var file = Write("old.ccea", "<CCAProjectParams_v3_0_0 xmlns=\"CCAProject\"><DataFile>old.csv</DataFile><MinGroups>2</MinGroups><MaxGroups>3</MaxGroups></CCAProjectParams_v3_0_0>");
            var project = ClusterProject.Open(file, _ui);
            // Single requires exactly one warning during the open.
            Assert.Contains("created using CCEA v3.0", _ui.Messages.Single());
            Assert.True(((ISupportDirtyEvents)project).IsDirty);
            // The ensemble run list, absent from the old file, is filled to 70 runs.
            Assert.Equal(70, project.GetNumEnsembleRuns());
            Assert.DoesNotContain(project.QueryErrors(), e => e.Type == ErrorQueryType.Error);
            Assert.Equal(Path.Combine(_dir, "old.csv"), project.GetDataFile());
        }

        [Fact]
        public void ErrorCheckStopsAnEstimateWithNoVariableIncluded()
        {
            // Excludes all three variables.
            var project = Saved(DataFile("study.csv", 12), p => { for (int i = 0; i < 3; i++) p.SetIncludeVariable(i, false); });
            Assert.Contains(project.QueryErrors(), e => e.Type == ErrorQueryType.Error && e.Message.Contains("At least one variable"));
            // Both error-query interfaces report the same problem.
            Assert.Contains(((ISupportErrorQueries)project).QueryErrors(), e => e.Type == ErrorQueryResultType.Error);
            Assert.False(Estimate(project, _ui));
            // Estimate shows the error through ui as the only recorded message, then returns
            // false.
            Assert.Contains("At least one variable", _ui.Messages.Single());
        }

        [Fact]
        public void KMeansEstimateWritesGroupMeansMembershipAndLog()
        {
            // With the minimum left at 2 and the maximum set to 3, solutions are built for 2 and 3
            // groups.
            var project = Saved(DataFile("study.csv", 30), p => p.SetMaxGroups(3));
            Assert.True(Estimate(project));
            var means = Lines(project, "_groups.csv");
            Assert.Equal("Groups,Group,Price,Quality,Service", means[0]);
            // One row per solution and group, 2 + 3 = 5 rows, each starting with the group count
            // and group number.
            Assert.Equal(new[] { "2,1", "2,2", "3,1", "3,2", "3,3" }, means.Skip(1).Select(l => string.Join(",", l.Split(',').Take(2))));
            var membership = Lines(project, "_membership.csv");
            // A header plus 30 case rows makes 31 lines, with one column per group count.
            Assert.Equal(("Case,2 Groups,3 Groups", 31), (membership[0], membership.Length));
            Assert.Contains("Successfully built 30 cases", string.Join("\n", Lines(project, ".log")));
            // A standardized and centred copy of the data is written beside the data file.
            Assert.True(File.Exists(Path.Combine(_dir, "study_standardized_centered.csv")));
        }

        [Fact]
        public void EnsembleEstimateWritesItsRunsWhichServeAsACustomEnsemble()
        {
            var project = Saved(DataFile("study.csv", 30), p => { p.SetClusterMethod(ClusterMethod.Ensemble); p.SetMaxGroups(3); });
            Assert.True(Estimate(project));
            var ensemble = Lines(project, "_ensemble.csv");
            // 31 lines are the header plus 30 cases, each with 66 comma-separated fields, while
            // the log reports an omitted run.
            Assert.Equal((31, 66), (ensemble.Length, ensemble[0].Split(',').Length));
            Assert.Contains("run was omitted because there are not enough cases", string.Join("\n", Lines(project, ".log")));

            // custom.csv holds the same 30 generated cases, so the first project's ensemble file
            // can serve as its custom ensemble.
            var custom = Saved(DataFile("custom.csv", 30), p =>
            {
                p.SetClusterMethod(ClusterMethod.Ensemble);
                p.SetUseCustomEnsembleFile(true);
                p.SetCustomEnsembleFile(Path.Combine(_dir, "study_ensemble.csv"));
            });
            // The recorded messages become the failure text if the estimate fails.
            Assert.True(Estimate(custom, _ui), string.Join("\n", _ui.Messages));
            var membership = Lines(custom, "_membership.csv");
            Assert.Equal(31, membership.Length);

            // Reverses the case rows under the header; the rerun must give an identical membership
            // file, so results cannot depend on the custom file's row order.
            File.WriteAllLines(Path.Combine(_dir, "study_ensemble.csv"), ensemble.Take(1).Concat(ensemble.Skip(1).Reverse()));
            Assert.True(Estimate(custom, _ui), string.Join("\n", _ui.Messages));
            Assert.Equal(membership, Lines(custom, "_membership.csv"));
        }

        [Fact]
        public void BatchEstimatesEachProjectWithoutDialogs()
        {
            // One project uses the default method and one hierarchical.
            var projects = new[] { Saved(DataFile("a.csv", 20)), Saved(DataFile("b.csv", 20), p => p.SetClusterMethod(ClusterMethod.Hierarchical)) };
            // No ui is passed, so each estimate runs without dialogs.
            Assert.All(projects, p => Assert.True(Estimate(p)));
            Assert.All(projects, p => Assert.Contains("CCEA Build Process", string.Join("\n", Lines(p, ".log"))));
        }

        [Fact]
        public void FixDataStandardizesVariablesThenCentersCases()
        {
            // X holds 1,2,3 and Y holds 2,2,8 for cases a, b and c.
            var src = Write("raw.csv", "ID,X,Y\na,1,2\nb,2,2\nc,3,8\n");
            var dst = Path.Combine(_dir, "raw_new.csv");
            FixData.StandardizeAndCenter(src, dst, Inv, null);
            var fixedData = new ClusterDataFile(dst, Inv);
            Assert.Equal(new[] { "X", "Y" }, fixedData.VariableLabels);
            // Standardizing with the n-1 deviation gives X -1,0,1 and Y -0.5774,-0.5774,1.1547;
            // centring case a subtracts its mean of -0.7887, leaving X -0.2113 and Y 0.2113.
            Assert.Equal(-0.2113, fixedData[0][0], 4);
            Assert.Equal(0.2113, fixedData[0][1], 4);

            // Blank cells are left out of the variable's mean and deviation, and of the case's mean.
            var blanks = new ClusterDataFile(Write("blank.csv", "ID,X,Y\na,1,2\nb,,4\nc,3,\n"), Inv);
            blanks.Standardize(null);
            // X is 1,_,3 with mean 2 and deviation 1.4142, giving -0.7071 and 0.7071; Y is 2,4,_
            // with the same numbers.
            Assert.Equal((-0.7071, 0.7071, -0.7071), (Math.Round(blanks[0][0], 4), Math.Round(blanks[2][0], 4), Math.Round(blanks[0][1], 4)));
            blanks.Center(null);
            // Cases b and c each keep one value, which centring brings to 0; case a has -0.7071
            // twice, so its centred values sum to 0.
            Assert.Equal((0.0, 0.0, 0.0), (blanks[1][1], blanks[2][0], blanks[0][0] + blanks[0][1]));

            // Written over its own source, as the Tools dialog allows.
            FixData.Standardize(src, src, Inv, null);
            // Standardizing alone leaves case a's X at (1-2)/1 = -1.
            Assert.Equal(-1.0, new ClusterDataFile(src, Inv)[0][0], 4);
        }

        [Fact]
        public void DataFileHeaderIsARowWithTextAfterTheCaseId()
        {
            // Text after the case ID makes the first row a header, leaving one case.
            var labelled = new ClusterDataFile(Write("h.csv", "ID,A,B\n1,2,3\n"), Inv);
            Assert.Equal((true, 1), (labelled.HasLabels, labelled.NumCases));

            // Numeric cells after r1 keep the first row a case despite its text ID.
            var plain = Write("p.csv", "r1,2,3\nr2,4,5\n");
            var data = new ClusterDataFile(plain, Inv);
            Assert.Equal((false, 2), (data.HasLabels, data.NumCases));
            // The static label reader agrees with the instance.
            Assert.Equal(data.VariableLabels, ClusterDataFile.GetVariableLabels(plain, Inv));
            data.Save(Path.Combine(_dir, "p2.csv"), Inv);
            // The saved copy still reads as two cases.
            Assert.Equal(2, new ClusterDataFile(Path.Combine(_dir, "p2.csv"), Inv).NumCases);
        }

        [Fact]
        public void DemonstrationModeUsesFiftyCasesAndFourGroupsAtMost()
        {
            // 60 cases and up to 6 groups exceed the limits of the unlicensed manager built in the
            // field above.
            var project = Saved(DataFile("big.csv", 60), p => p.SetMaxGroups(6));
            Assert.True(Estimate(project));
            var membership = Lines(project, "_membership.csv");
            // 50 cases plus the header make 51 lines, and the solutions stop at 4 groups.
            Assert.Equal(("Case,2 Groups,3 Groups,4 Groups", 51), (membership[0], membership.Length));
            Assert.Contains("Demonstration mode is limited to 50 cases", string.Join("\n", Lines(project, ".log")));
        }

        [Fact]
        public void AnEmptiedSettingsBoxLeavesTheProjectValueUntilANumberStandsThere()
        {
            var project = Saved(DataFile("study.csv", 12));
            var kmeans = new KMeansSettingsView();
            var ensemble = new EnsembleSettingsView();
            kmeans.Initialize(project);
            ensemble.Initialize(project);
            var replications = (TextBox)kmeans.Controls.Find("textBoxNumReplications", true)[0];
            var maxGroups = (TextBox)ensemble.Controls.Find("textBoxMaxGroups", true)[0];
            int value = 0, groups = 0, d = 0;

            // Emptied boxes write nothing, so the project still reports 1 replication and 5
            // maximum groups.
            replications.Text = "";
            maxGroups.Text = "";
            project.GetNumReplications(ref value, ref d, ref d, ref d);
            project.GetMaxGroups(ref groups, ref d, ref d, ref d);
            Assert.Equal((1, 5), (value, groups));

            // A number in the box reaches the project at once, with no other step.
            replications.Text = "7";
            maxGroups.Text = "4";
            project.GetNumReplications(ref value, ref d, ref d, ref d);
            project.GetMaxGroups(ref groups, ref d, ref d, ref d);
            Assert.Equal((7, 4), (value, groups));
        }

        [Fact]
        public void ToolsOffersTheProjectsStandardizeItemWhileTheProjectIsActiveAndTheApplicationsAfter()
        {
            var file = Saved(DataFile("study.csv", 12)).GetProjectFileName();
            using (var main = new ApplicationMainForm(new MruManager(8), true))
            {
                // The application adds its own Tools item before any project opens; own keeps it
                // for the last check.
                new AdditionalApplicationMenuItems().AddTo(main.MainMenuStrip);
                var own = main.MenuTools.DropDownItems[0];
                main.Show();
                var form = new ProjectForm { MdiParent = main };
                form.OpenProject(file);
                form.Show();
                // Raises the idle event so handlers tied to it, as for menu updates, run as the
                // message loop would run them.
                System.Windows.Forms.Application.RaiseIdle(EventArgs.Empty);
                // While the project form is active, the main Tools menu holds a single item whose
                // owner is the form's Tools drop-down.
                var item = Assert.Single(main.MenuTools.DropDownItems.Cast<ToolStripItem>());
                Assert.Same(((ToolStripMenuItem)form.MainMenuStrip.Items["menuItemTools"]).DropDown, item.Owner);

                form.Close();
                System.Windows.Forms.Application.RaiseIdle(EventArgs.Empty);
                // Once the form closes, the application's own item is again the only entry.
                Assert.Same(own, Assert.Single(main.MenuTools.DropDownItems.Cast<ToolStripItem>()));
            }
        }
    }
}
