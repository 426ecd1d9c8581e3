/*
 * Runs the HB regression data layer on CSV files written to a temporary folder for each test class
 * instance: respondents and their tasks, variable categories and types, the task list and
 * summaries, labelled value lookups, and utility archives. Each test writes its inputs with Write,
 * and Dispose deletes the folder and its contents.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.HbReg.Utilities;
using Xunit;

namespace BRASATEC.Tests
{
    public class HbRegCoreTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "hbregcore_" + Guid.NewGuid().ToString("N"));

        public HbRegCoreTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        private string Write(string name, string text)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        private class Settings : IApplicationSettings
        {
            public CultureInfo CurrentCulture { get; set; } = CultureInfo.InvariantCulture;
            public object GetSetting(string name) => null;
        }

        [Fact]
        public void DataCsvGivesRespondentsVariableTableAndTasks()
        {
            // Respondents 1 and 2 have two rows each and respondent 3 has one; Size has a blank
            // and decimals.
            var file = Write("data.csv", "RespID,Price,Brand,Size,Liking\n1,1,2,10.5,7\n1,2,1,12,5\n2,3,2,10.5,6\n2,1,1,,8\n3,2,2,11,4\n");
            // Each respondent's ID followed by its task count.
            string Respondents(string path)
            {
                var ids = new StringBuilder();
                using (var dat = DataFile.OpenFile(path, CultureInfo.InvariantCulture))
                    while (dat.ReadNextRespondent(out var resp))
                        ids.Append(resp.RespondentID).Append(resp.Tasks.Length);
                return ids.ToString();
            }
            // Reads as "1"+"2", "2"+"2", "3"+"1".
            Assert.Equal("122231", Respondents(file));

            int[] cats = null; HbRegVariableType[] types = null; string[] labels = null;
            DataFile.BuildVariableTable(file, CultureInfo.InvariantCulture, ref cats, ref types, ref labels);
            Assert.Equal(new[] { "Price", "Brand", "Size", "Liking" }, labels);
            // Integer columns get their largest value as category count, so Price gives 3, Brand
            // 2, and Liking, whose values run 4 to 8, gives 8 rather than 5; Size holds 10.5, so
            // it gets 0 and is typed continuous.
            Assert.Equal(new[] { 3, 2, 0, 8 }, cats);
            Assert.Equal(HbRegVariableType.IndependentContinuous, types[2]);
            Assert.Equal(HbRegVariableType.Independent, types[3]);

            var data = new HBRegData { DataFile = file, ApplicationSettings = new Settings() };
            data.BuildTaskList();
            // Equals the two rows held by respondents 1 and 2.
            Assert.Equal(2, data.GetTaskCount());
            // Task labels are numbered from 1, so index 1 is Task2.
            Assert.Equal("Task2", data.GetTaskLabel(1));
            Assert.Empty(data.QueryErrors());
            // Variables are numbered from 1 in the summary, making Size variable 3.
            Assert.Contains("Variable 3 (continuous) label: Size", data.GetSummary(null));
            // A file with only a header yields zero respondents.
            Assert.Contains("Number of respondents: 0", DataFile.BuildSummary(Write("header.csv", "RespID,Price,Brand\n"), CultureInfo.InvariantCulture));

            // Without a header, a text respondent ID does not make the first row one.
            Assert.Equal("r12r21", Respondents(Write("ids.csv", "r1,1,2\nr1,2,1\nr2,3,2\n")));
        }

        [Fact]
        public void ValuesFileAnswersQueries()
        {
            // Variable and category are 1-based in the file but 0-based in Query; the row 1,2,High
            // has no value.
            var file = Write("values.csv", "Variable,Category,Label,Value\n1,1,Low,9.5\n1,2,High\n2,1,Red,3\n");
            var vf = ValuesFile.OpenFile(file, CultureInfo.InvariantCulture);
            string label = null; double value = -1;
            Assert.True(vf.Query(0, 0, ref label, ref value));
            Assert.Equal(("Low", 9.5), (label, value));
            Assert.True(vf.Query(0, 1, ref label, ref value));
            // The row without a value yields 1.0, replacing the 9.5 from the previous query.
            Assert.Equal(("High", 1.0), (label, value));
            // There is no variable 2 category 2, so Query returns false and label keeps its
            // earlier result.
            Assert.False(vf.Query(1, 1, ref label, ref value));
            Assert.Equal("High", label);
        }

        [Fact]
        public void UtilityArchiveGetsUniqueLabelIsListedRenamedAndRemoved()
        {
            // Archives are listed for the project name, so "other" in the same folder sees none
            // below.
            var utilities = new UtilityManager("study", _dir, null);
            int changes = 0;
            utilities.UtilitiesChanged += (s, e) => changes++;
            // A label not yet in use is returned unchanged.
            var label = utilities.RequestUniqueArchiveLabel("Liking 5Jan2024 1430");
            using (var archive = utilities.CreateArchive(label))
            {
                // This info text is what GetArchiveInfo reads back after the rename.
                archive.AddFile(utilities.DefaultProjectIDFile, new UtilityArchiveInfo { Generator = "HB", Project = "study", DependentVariable = 3 }.ToString(), Encoding.UTF8, null);
                archive.Save();
            }
            Assert.Equal(new[] { "Liking 5Jan2024 1430" }, utilities.ArchiveList);
            // A label already taken gets " (2)" appended.
            Assert.Equal("Liking 5Jan2024 1430 (2)", utilities.RequestUniqueArchiveLabel(label));
            Assert.Empty(new UtilityManager("other", _dir, null).ArchiveList);

            Assert.True(utilities.RenameArchive(label, "Liking final"));
            Assert.Equal(new[] { "Liking final" }, utilities.ArchiveList);
            Assert.Equal(3, utilities.GetArchiveInfo("Liking final").DependentVariable);
            utilities.RemoveArchive("Liking final");
            Assert.Empty(utilities.ArchiveList);
            // Across the create, rename and remove, the change event fired twice.
            Assert.Equal(2, changes);
        }
    }
}
