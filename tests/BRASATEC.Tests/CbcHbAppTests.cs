/*
 * Tests the choice-data tools of the CBC/HB application: converting a legacy choice file to CSV
 * and to an allocation file, upgrading stored settings from older versions, tying draws that break
 * order constraints, and scaling utilities by a factor. Each test writes its input to the temp
 * folder through Temp and runs the tool on it. It then reads the output back, either with the
 * matching reader or as plain lines.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Analysis.LegacyHb;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.WinForms.CbcHb.App;
using BRASATEC.Desktop.WinForms.Data.Cbc;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Cbc.SingleCsv;
using Xunit;

namespace BRASATEC.Tests
{
    public class CbcHbAppTests
    {
        // Two respondents, 2 attributes, 2 tasks of 2 concepts; respondent 1 has a none concept, respondent 2 a dual-response none.
        private const string Cho = "1 1 2 2 1\n7\n2 1\n1 2\n2 1\n3\n2 1\n2 2\n1 1\n1\n2 0 2 2 2\n\n2 1\n1 1\n2 2\n2 1\n2 1\n2 1\n1 2\n1 2\n";

        /// <summary>
        /// Names are fixed with a prefix, so reruns overwrite the same files. When text is given
        /// the file is written first; otherwise only the path is returned, for use as an output.
        /// </summary>
        private static string Temp(string name, string text = null)
        {
            var file = Path.Combine(Path.GetTempPath(), "cbchbtests_" + name);
            if (text != null)
                File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void ChoToCsvKeepsEveryChoiceAndTheNone()
        {
            var csv = Temp("conv.csv");
            // The report is checked as text: it must count both respondents and the one
            // dual-response none.
            var report = ChoFileConverter.ToCsv(Temp("conv.cho", Cho), csv, CultureInfo.InvariantCulture);
            Assert.Contains("Respondents: 2", report);
            Assert.Contains("1 dual-response none", report);
            using var reader = new CsvChoiceFile(csv, CultureInfo.InvariantCulture);
            var r1 = reader.ReadNextRespondent();
            var r2 = reader.ReadNextRespondent();
            Assert.Equal(new[] { 2, 0 }, r1.Tasks.Select(t => t.Best));
            // With two real concepts per task, index 2 places respondent 1's none after them in
            // the first task.
            Assert.Equal(2, r1.Tasks[0].NoneConceptIndex);
            Assert.Equal(new[] { 1, 2 }, r2.Tasks.Select(t => t.Best));
            Assert.Equal(new[] { 2d, 2d }, r2.Tasks[0].Concepts[1]);
        }

        [Fact]
        public void ChoToChsGivesTheChosenConceptTheAllocation()
        {
            var chs = Temp("conv.chs");
            ChoFileConverter.ToChs(Temp("conv2.cho", Cho), chs);
            using var reader = new LegacyChoiceFileReader(chs);
            // Each task's allocations have one entry per concept plus the none, and the chosen one
            // gets 1.
            Assert.Equal(new[] { 0d, 0, 1 }, reader.ReadNextRespondent().Tasks[0].Allocations);
            var r2 = reader.ReadNextRespondent();
            Assert.Equal(1, reader.NoneFlag);
            Assert.Equal(new[] { 0d, 0, 1 }, r2.Tasks[1].Allocations);
        }

        [Fact]
        public void SettingsUpgradeFromAnOlderFileAndRoundTrip()
        {
            // The old version is written and read under the root name ApplicationSettings, the
            // same name the current version uses below, and is then upgraded by an explicit cast.
            var xml = new StringWriter();
            new XmlSerializer(typeof(ApplicationSettings_v5_3_0), "ApplicationSettings").Serialize(xml,
                new ApplicationSettings_v5_3_0 { HBU = false, ProjectFolder = "/tmp/projects", CurrentCultureName = "de-DE" });
            var old = (ApplicationSettings_v5_3_0)new XmlSerializer(typeof(ApplicationSettings_v5_3_0), "ApplicationSettings").Deserialize(new StringReader(xml.ToString()));
            var current = (ApplicationSettings_v5_7_0)old;
            current.RES = false;
            var serializer = new XmlSerializer(typeof(ApplicationSettings_v5_7_0), "ApplicationSettings");
            xml = new StringWriter();
            serializer.Serialize(xml, current);
            var back = (ApplicationSettings_v5_7_0)serializer.Deserialize(new StringReader(xml.ToString()));
            Assert.False(back.HBU || back.RES);
            // CSV and ShowBuildWindow were never set on the old object, yet they are expected to
            // be true after the upgrade and the round trip. HBU keeps the false it was given.
            Assert.True(back.CSV && back.ShowBuildWindow);
            Assert.Equal("/tmp/projects", back.ProjectFolder);
            // The culture is stored by name and comes back as a CultureInfo.
            Assert.Equal("de-DE", back.CurrentCulture.Name);
            // A 4.4 object cast to 5.0 must carry LOG false over rather than reset it.
            Assert.False(((ApplicationSettings_v5_0_0)new ApplicationSettings_v4_4_0 { LOG = false }).LOG);

            var settings = new ApplicationSettings();
            // File options accept both a dotted extension and a bare upper-case name. Switching
            // off .restart is read back through RES, and .csv is on by default.
            settings.SetFileOption(".restart", false);
            Assert.False(settings.GetFileOption("RES"));
            Assert.True(settings.GetFileOption(".csv"));
            Assert.Equal(true, settings.GetSetting("ShowBuildWindow"));
            // An unknown setting name gives null rather than an exception.
            Assert.Null(settings.GetSetting("NoSuchSetting"));
        }

        /// <summary>
        /// Brand has three part-worth levels with level 1 preferred to level 2. Price is a single
        /// linear coefficient whose constraint keeps it from rising above zero, as the tied rows
        /// below show.
        /// </summary>
        private static (AttributeModel, ConstraintInfo) Model()
        {
            var model = new AttributeModel(new[] { 3, 2 }, new[] { "Brand", "Price" });
            model.AttributeCodingMethods[1] = AttributeCodingMethod.Linear;
            var constraints = new ConstraintInfo();
            constraints.AddLevelConstraint(0, 0, 1);
            constraints.AddLinearZeroConstraint(1, CbcConstraintComparator.LessThan);
            return (model, constraints);
        }

        [Fact]
        public void TieDrawsTiesViolatedUtilitiesAndExpandsCodedDraws()
        {
            var (model, constraints) = Model();
            // With true the none is included: 5 labels (three Brand levels, Price, None) built
            // from 4 coded values (two Brand effects, Price, None). The Stan test passes false and
            // gets no None column.
            var tying = new DrawTying(model, true, constraints);
            Assert.Equal(5, tying.Labels.Length);
            Assert.Equal(4, tying.CodedCount);
            var input = Temp("draws.csv", "Respondent,Draw,b1,b2,price,none\n1,1,-0.5,0.3,0.4,0.1\n1,2,0.6,0.2,-0.1,0\n");
            var output = Temp("draws_tied.csv");
            tying.TieCsvFile(input, output, CultureInfo.InvariantCulture, true, false);
            var lines = File.ReadAllLines(output);
            // Row 1: Brand effects -0.5 and 0.3 expand to levels -0.5, 0.3 and 0.2, the third
            // being minus their sum. Level 1 is below level 2, which breaks the constraint, so
            // both take their mean of -0.1. Price 0.4 breaks the below-zero rule and becomes 0,
            // and None 0.1 passes through.
            Assert.Equal("1,1,-0.1,-0.1,0.2,0,0.1", lines[1]);
            // Row 2 breaks nothing: 0.6 and 0.2 give a third level of -0.8, and Price -0.1 is
            // already below zero.
            Assert.Equal("1,2,0.6,0.2,-0.8,-0.1,0", lines[2]);
            // Each of the two constraints tied once, both in row 1, hence one tied row.
            Assert.Equal(new[] { 1, 1 }, tying.TieCounts);
            Assert.Equal(1, tying.TiedRows);
            Assert.Equal("'Brand': 'Level 1' preferred to 'Level 2'", ConstraintView.Describe(model, constraints, 0));
        }

        [Fact]
        public void StanTieDrawsReadsBetasPerRespondent()
        {
            var (model, constraints) = Model();
            var tying = new DrawTying(model, false, constraints);
            // Columns are beta.respondent.coefficient, read from the single draw row after the
            // comment line. Respondent 1 gets 1, 0, -2 and respondent 2 gets -1, 0, 2; lp__ is not
            // carried into the output.
            var input = Temp("stan.csv", "# comment\nlp__,beta.1.1,beta.2.1,beta.1.2,beta.2.2,beta.1.3,beta.2.3\n-5,1,-1,0,0,-2,2\n");
            var output = Temp("stan_tied.csv");
            tying.TieStanFile(input, output, CultureInfo.InvariantCulture, false);
            var lines = File.ReadAllLines(output);
            // Without the none there is no None column, and Draw comes before Respondent, the
            // reverse of the CSV tying output.
            Assert.Equal("Draw,Respondent,Brand: Level 1,Brand: Level 2,Brand: Level 3,Price", lines[0]);
            Assert.Equal("1,1,1,0,-1,-2", lines[1]);
            // Respondent 2: effects -1 and 0 give levels -1, 0 and 1. Level 1 below level 2 ties
            // both at -0.5, and Price 2 breaks the below-zero rule and becomes 0.
            Assert.Equal("1,2,-0.5,-0.5,1,0", lines[2]);
        }

        [Fact]
        public void CalibrationScalesEveryUtility()
        {
            var output = Temp("utilities_calibrated.csv");
            // Factor 1.5 scales the utility columns while ID and RLH stay as they were: 1 and -2
            // become 1.5 and -3. The report's figures equal the mean absolute utility, (1 + 2) / 2
            // before and (1.5 + 3) / 2 after.
            var report = UtilityCalibration.Calibrate(Temp("utilities.csv", "ID,RLH,a,b\n7,0.5,1,-2\n"), output, 2, 1.5, CultureInfo.InvariantCulture);
            Assert.Equal("7,0.5,1.5,-3", File.ReadAllLines(output)[1]);
            Assert.Contains("1.5000 before, 2.2500 after", report);
            // A header with no respondent rows must throw InvalidDataException.
            Assert.Throws<InvalidDataException>(() => UtilityCalibration.Calibrate(Temp("empty.csv", "ID,a\n"), output, 1, 2, CultureInfo.InvariantCulture));
        }
    }
}
