/*
 * Runs whole-project scenarios end to end: creating projects from a CSV or from a legacy choice
 * file with its companion files, saving and reopening them, estimating in demonstration mode and
 * through the automation entry points, checking project errors, upgrading an old project format
 * and exporting level values. Every test works in its own fresh temporary folder, which Dispose
 * deletes with everything written into it. The Settings double switches every optional output file
 * on, so the estimation test can look for each one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Hb.Project;
using BRASATEC.Desktop.Legacy.Licensing;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.CbcHb.App;
using BRASATEC.Files.Readers.Conjoint.LegacyVal;
using BRASATEC.Shared.OperationResult;
using Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine;
using Interop.Legacy.BRASATECUnlockModule;
using Prism.Events;
using Xunit;

namespace BRASATEC.Tests
{
    public class CbcHbProjectTests : IDisposable
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// A new GUID per instance; xUnit creates one instance per test, so tests never share a
        /// folder or its files.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "cbchb_" + Guid.NewGuid().ToString("N"));

        public CbcHbProjectTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Every file option is on and changes to options are dropped; GetSetting answers false
        /// whatever name it is given.
        /// </summary>
        class Settings : IApplicationSettings, IOptionalOutputFiles, IGraphData
        {
            public CultureInfo CurrentCulture { get; set; } = Inv;
            public object GetSetting(string name) => false; // ShowBuildWindow
            public IEnumerable<string> FileExtensions => new[] { "HBU", "CSV", "STD", "LAY", "ALP", "BET", "COV", "SUM", "PRC", "LOG", "RES" };
            public bool GetFileOption(string fileExtension) => true;
            public void SetFileOption(string fileExtension, bool include) { }
            public GraphData GraphData => GraphData.Normal;
        }

        /// <summary>Each respondent picks the best of three concepts by Brand 1, 0, -1 plus Price 0.8, -0.8.</summary>
        string DataFile(int respondents)
        {
            double[] brand = { 1, 0, -1 }, price = { 0.8, -0.8 };
            var lines = new List<string> { "Respondent,Task,Concept,Brand,Price,Response" };
            for (int r = 1; r <= respondents; r++)
                for (int t = 1; t <= 12; t++)
                {
                    // Brand cycles through 1 to 3 across the three concepts, with t shifting the
                    // start, so every task shows each brand once. Price alternates with the task
                    // group t / 3, the concept and the respondent. Example: r = 1, t = 1 gives
                    // (2,2), (3,1), (1,2), scoring -0.8, -0.2 and 0.2, so concept 3 is chosen.
                    var concepts = Enumerable.Range(0, 3).Select(c => (B: (t + c) % 3 + 1, P: (t / 3 + c + r) % 2 + 1)).ToArray();
                    // Brand plus price gives six different sums, so scores never tie and each
                    // choice is fixed. Brands differ within a task, so IndexOf finds exactly the
                    // chosen tuple.
                    int best = Array.IndexOf(concepts, concepts.OrderByDescending(x => brand[x.B - 1] + price[x.P - 1]).First());
                    // Columns follow the header, and exactly one concept per task gets Response 1.
                    lines.AddRange(concepts.Select((x, c) => $"{r},{t},{c + 1},{x.B},{x.P},{(c == best ? 1 : 0)}"));
                }
            var file = Path.Combine(_dir, "data.csv");
            File.WriteAllLines(file, lines);
            return file;
        }

        [Fact]
        public void SavedProjectIsEstimatedWithinTheDemonstrationCap()
        {
            var settings = new Settings();
            var project = CBCHBProject.CreateFromSingleCSV(DataFile(6), null, null, settings, null);
            // 400 burn-in iterations and 400 saved draws keep the run short, and the reopened
            // project must still report 400 saved draws.
            project.BurnInIterations = 400;
            project.SavedDraws = 400;
            string[] brands = { "Red", "Green", "Blue" };
            for (int l = 0; l < 3; l++)
                project.AttributeModel[0][l].Label = brands[l];
            // EstimateProject works from the saved file, not from this object, so the save must
            // succeed first.
            Assert.True(project.Save());
            var file = project.GetProjectFileName();
            Assert.Equal(400, CBCHBProject.OpenProject(file, null, settings, null).SavedDraws);

            var licenses = new LicenseManager(new Licensing(false), new EventAggregator());
            // With Licensing(false) the run is expected to go ahead in demonstration mode, which
            // the log and the output checks below confirm.
            var result = CBCHBProject.EstimateProject(file, licenses, settings, null, null, null, IntPtr.Zero);

            Assert.True(result.Status == OperationResultStatus.Success, result.Message);
            var name = Path.ChangeExtension(file, null);
            var rows = File.ReadAllLines(name + "_utilities.csv").Select(l => l.Split(',')).ToArray();
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, rows.Skip(1).Select(r => r[0])); // the 6th is left out
            // Mean finds a column by its header label, so the check also depends on the renamed
            // brands appearing in the exported labels.
            double Mean(string label) => rows.Skip(1).Average(r => double.Parse(r[Array.IndexOf(rows[0], label)], Inv));
            // The data were generated with Brand utilities 1, 0 and -1 for Red, Green and Blue and
            // Price utilities 0.8 and -0.8, so the estimated means must keep these orders.
            Assert.True(Mean("Brand: Red") > Mean("Brand: Green") && Mean("Brand: Green") > Mean("Brand: Blue"));
            Assert.True(Mean("Price: Level 1") > Mean("Price: Level 2"));
            // Six respondents were written but only five estimated: the cap is stated in the log,
            // and the restart file starts with the count 5.
            Assert.Contains("Demonstration mode is limited to 5 respondents", File.ReadAllText(name + ".log"));
            Assert.StartsWith("5 ", File.ReadAllLines(name + ".restart")[0]);
            // Each optional output switched on by Settings must exist; the suffix is the message
            // shown on failure.
            Assert.All(new[] { ".hbu", "_stddev.csv", "_layout.labels", "_alpha.csv", "_summary.txt" }, s => Assert.True(File.Exists(name + s), s));
            Assert.All(brands, b => Assert.Contains(b, File.ReadAllText(name + "_layout.labels")));
        }

        [Fact]
        public void AutomationFilterOnTheFirstDemographicKeepsTheMatchingRespondents()
        {
            var cho = Path.Combine(_dir, "auto.cho");
            // Respondents 1 to 3 each get three tasks, with choices alternating by task and
            // respondent. The filter below keeps 2 and 3, so the first demographic must carry each
            // respondent's number.
            File.WriteAllLines(cho, new[] { 1, 2, 3 }.SelectMany(r => new[] { $"{r} 1 2 3 0", $"{r}" }
                .Concat(Enumerable.Range(0, 3).SelectMany(t => new[] { "2 1", "1 2", "2 1", $"{(t + r) % 2 + 1}" }))));
            string results = null;
            var automation = Automation.CreateProjectFromLegacyCho(cho, ref results);
            automation.SetUseRespondentFilter(true);
            automation.AddRespondentFilter(0, RespondentFilterComparator.GreaterThanOrEqual, 2);
            var file = Path.Combine(_dir, "auto.cbchb");
            Assert.True(automation.SaveAs(file));

            // Estimation reads the saved file, so the filter must have been written by SaveAs to
            // take effect.
            var result = Automation.EstimateProject(file, null, null, null);

            Assert.True(result.Status == OperationResultStatus.Success, result.Message);
            Assert.Equal(new[] { "2", "3" }, File.ReadAllLines(Path.Combine(_dir, "auto_utilities.csv")).Skip(1).Select(l => l.Split(',')[0]));
        }

        [Fact]
        public void ErrorCheckCountsTheNoneOnlyWhenEstimatedAndSkipsConstraintsOnAMissingAttributeOrLevel()
        {
            var file = Path.Combine(_dir, "none.csv");
            // One task of three concepts plus a fourth row with levels 0 and 0, which is treated
            // as the none.
            File.WriteAllLines(file, new[] { "Respondent,Task,Concept,Brand,Price,Response", "1,1,1,1,2,1", "1,1,2,2,1,0", "1,1,3,3,2,0", "1,1,4,0,0,0" });
            var project = CBCHBProject.CreateFromSingleCSV(file, null, null, new Settings(), null);
            project.EstimateNone = false;
            project.UsePriorCovarianceMatrix = true;
            // Brand's three levels give two parameters and Price one, 3 in all. An estimated none
            // would make it 4, so this 3 by 3 matrix fits only because EstimateNone is false.
            project.PriorCovarianceMatrixInfo.SetPriorCovarianceMatrix(new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } });
            project.UseConstraints = true;
            // Constraint 1 names attribute index 2, but only 0 and 1 exist. Constraint 2 names
            // Brand level index 3, past its last index of 2. Both are expected as warnings, and
            // both constraints are skipped.
            project.ConstraintInfo.AddLevelConstraint(2, 0, 1);
            project.ConstraintInfo.AddLevelConstraint(0, 0, 3);

            var messages = project.QueryErrors().Select(e => e.Message).ToArray();

            Assert.DoesNotContain(messages, m => m.Contains("prior covariance matrix"));
            Assert.Contains("Warning: Ignoring constraint #1 because the attribute does not exist.", messages);
            Assert.Contains("Warning: Ignoring constraint #2 because one of the levels does not exist.", messages);
        }

        [Fact]
        public void OpeningAVersion4ProjectKeepsALessThanLevelConstraintAndAnUnknownFileOpensNoProject()
        {
            // Version 4 numbers attributes and levels from 1. Levels 1 and 2 under LessThan are
            // expected to open as better 1 and worse 0 in zero-based indexes, so LessThan swaps
            // the pair.
            var level = new CBCHBProjectParams_v4_0_0.AttributeLevel { Label = "Low", Value = 1 };
            var old = new CBCHBProjectParams_v4_0_0
            {
                AttributeTable = { Attributes = new[] { new CBCHBProjectParams_v4_0_0.Attribute { Label = "Price", Levels = new[] { level, level } } }, Interactions = new CBCHBProjectParams_v4_0_0.AttributeInteraction[0] },
                TaskList = { Tasks = new CBCHBProjectParams_v4_0_0.ChoiceTaskListClass.ChoiceTaskListItem[0] },
                ConstraintList = { Constraints = new[] { new CBCHBProjectParams_v4_0_0.LevelConstraint { Attribute = 1, Level1 = 1, Level2 = 2, Comparator = CBCHBProjectParams_v4_0_0.ConstraintComparator.LessThan } } },
                RespondentFilterList = { Filters = new CBCHBProjectParams_v4_0_0.RespondentFilter[0] }
            };
            var file = Path.Combine(_dir, "old.cbchb");
            // The old class is written under the root name CBCHBProject, which OpenProject must
            // recognise as an older project.
            using (var writer = File.CreateText(file))
                new System.Xml.Serialization.XmlSerializer(typeof(CBCHBProjectParams_v4_0_0), "CBCHBProject").Serialize(writer, old);

            CBCHBProject.OpenProject(file, null, new Settings(), null).ConstraintInfo.GetLevelConstraint(0, out _, out int better, out int worse);
            Assert.Equal((1, 0), (better, worse));

            // An unknown root element makes OpenProject return null instead of throwing.
            File.WriteAllText(file, "<OtherProject />");
            Assert.Null(CBCHBProject.OpenProject(file, null, new Settings(), null));
        }

        [Fact]
        public void LegacyChoImportReadsTheCompanionFiles()
        {
            string Write(string name, params string[] lines)
            {
                var file = Path.Combine(_dir, name);
                File.WriteAllLines(file, lines);
                return file;
            }
            var cho = Write("s.cho", "1 0 2 2 0", "2 1", "1 1", "2 2", "1", "2 1", "2 1", "1 2", "2");
            var files = new[]
            {
                Write("s.att", "Red", "Blue", "", "Low", "High", "[Tasks]", "T1\tRandom\t1", "T2\tFixed\t0"),
                Write("s.eff", "p l", "0", "1 2"),
                Write("s.val", "Colour", "1 2", "Price", "10 20"),
                Write("s.con", "level 1 1 2", "linear 2 <")
            };

            // From the companion files the project is expected to take: attribute names and level
            // values from s.val, linear Price and the 0-1 interaction from s.eff, two constraints
            // from s.con, and task inclusion flags from s.att.
            var project = CBCHBProject.CreateFromLegacyCho(cho, files, true, null, null, new Settings(), null);

            var model = project.AttributeModel;
            Assert.Equal(new[] { "Colour", "Price" }, new[] { model[0].Label, model[1].Label });
            Assert.Equal(20, model[1][1].Value);
            Assert.Equal(AttributeCodingMethod.Linear, model.AttributeCodingMethods[1]);
            Assert.Equal((0, 1), (model.Interactions[0].Attribute1, model.Interactions[0].Attribute2));
            Assert.False(project.EstimateNone);
            project.ConstraintInfo.GetLevelConstraint(0, out int attribute, out int better, out int worse);
            Assert.Equal((2, 0, 0, 1), (project.ConstraintInfo.ConstraintCount, attribute, better, worse));
            Assert.Equal(new[] { true, false }, project.TaskListInfo.Select(t => t.IncludeTask));
            // After import, s.att is expected to be renamed with a .bak suffix and not left in
            // place.
            Assert.True(File.Exists(files[0] + ".bak") && !File.Exists(files[0]));
        }

        [Fact]
        public void ValExportWritesLevelNumbersAndTheLinearRange()
        {
            var project = CBCHBProject.CreateFromSingleCSV(DataFile(2), null, null, new Settings(), null);
            project.AttributeModel.AttributeCodingMethods[1] = AttributeCodingMethod.Linear;

            project.CreateVALFile(new StatusStripEx(), null);

            // The .val file lands next to the project file. Both attributes are expected to carry
            // their level numbers: 1 to 3 for Brand, and 1 and 2 for the linear Price.
            var val = new LegacyLevelValuesFileReader(Path.ChangeExtension(project.GetProjectFileName(), ".val"));
            Assert.Equal(new[] { "Brand", "Price" }, val.AttributeLabels);
            Assert.Equal(new double[] { 1, 2, 3 }, val.LevelValues[0]);
            Assert.Equal(new double[] { 1, 2 }, val.LevelValues[1]);
        }

        [Fact]
        public void ValExportWritesUserSpecifiedAndExcludedAttributes()
        {
            var file = Path.Combine(_dir, "three.csv");
            // In the data Brand takes levels 1 to 3, Size 1 to 4 and Price 1 to 3.
            File.WriteAllLines(file, new[] { "Respondent,Task,Concept,Brand,Size,Price,Response", "1,1,1,1,2,3,1", "1,1,2,2,4,1,0", "1,2,1,3,3,2,0", "1,2,2,1,1,3,1" });
            var project = CBCHBProject.CreateFromSingleCSV(file, null, null, new Settings(), null);
            var codings = project.AttributeModel.AttributeCodingMethods;
            (codings[0], codings[1], codings[2]) = (AttributeCodingMethod.Exclude, AttributeCodingMethod.UserItem, AttributeCodingMethod.Linear);

            project.CreateVALFile(new StatusStripEx(), null);

            var val = new LegacyLevelValuesFileReader(Path.ChangeExtension(project.GetProjectFileName(), ".val"));
            // The excluded Brand still lists 1, 2 and 3. User-specified Size and linear Price are
            // written as their lowest and highest level: 1 and 4, and 1 and 3.
            Assert.Equal(new double[] { 1, 2, 3 }, val.LevelValues[0]);
            Assert.Equal(new double[] { 1, 4 }, val.LevelValues[1]);
            Assert.Equal(new double[] { 1, 3 }, val.LevelValues[2]);
        }
    }
}
