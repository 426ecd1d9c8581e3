/*
 * Covers CBC choice data: reading respondents from single CSV, CHO and dual CSV sources through
 * CBCData, counting and coding parameters of an AttributeModel, round-tripping CBCData and the
 * attribute model through XmlSerializer, and the binary layout written by CbcBuildFileWriter. Each
 * test instance gets its own temporary folder, created in the constructor and deleted with its
 * contents in Dispose, which xUnit calls after each test. Write puts fixture files in that folder.
 * Reading follows OpenDataFile, then repeated ReadNextRespondent until null, then CloseDataFile,
 * as ReadAll shows.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Hb.CovarianceMatrix.Conjoint;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace BRASATEC.Tests
{
    public class CbcModelTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" format makes the folder name unique per instance, so tests running side
        /// by side never share fixture files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cbcmodel_" + Guid.NewGuid().ToString("N"));

        public CbcModelTests() => Directory.CreateDirectory(_dir);

        /// <summary>
        /// Recursive delete removes every fixture and build file written during the test along with
        /// the folder.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        private string Write(string name, params string[] lines)
        {
            var file = Path.Combine(_dir, name);
            File.WriteAllLines(file, lines);
            return file;
        }

        private static CbcRespondent[] ReadAll(CBCData data)
        {
            data.OpenDataFile();
            // Reads at most ten respondents: Repeat yields ten placeholders, each mapped to a
            // ReadNextRespondent call, and TakeWhile stops at the first null. ToArray forces the
            // lazy sequence before CloseDataFile runs, so every read happens while the file is
            // open.
            var list = Enumerable.Repeat(0, 10).Select(_ => data.ReadNextRespondent()).TakeWhile(r => r != null).ToArray();
            data.CloseDataFile();
            return list;
        }

        [Fact]
        public void SingleCsvRespondentsAreReadAndNoneOptionDerived()
        {
            // Rows are Respondent, Task, Concept, two attribute levels and a 0/1 response. The
            // third concept of each task has all levels 0, and the assertions treat it as the none
            // concept. So respondent 7 choosing concept 3 in task 2 gives Best 2 and
            // NoneConceptIndex 2, both zero-based.
            var file = Write("data.csv", "Respondent,Task,Concept,Brand,Price,Response",
                "7,1,1,1,2,0", "7,1,2,2,1,1", "7,1,3,0,0,0", "7,2,1,2,2,0", "7,2,2,1,1,0", "7,2,3,0,0,1",
                "9,1,1,1,1,1", "9,1,2,2,2,0", "9,1,3,0,0,0");
            var data = new CBCData { CurrentCulture = CultureInfo.InvariantCulture };
            data.SetFileType(DataFileTypes.SingeCSVWithCulture);
            data.SetDataFile(file);

            // The none option and response type are asserted straight after SetDataFile, before
            // any respondent is read, and come out as NoneOn and PerTask for this file.
            Assert.Equal(CbcChoiceTaskNoneOption.NoneOn, data.GetNoneOption());
            Assert.Equal(CbcChoiceTaskResponseType.PerTask, data.GetResponseType());
            var r = ReadAll(data);
            Assert.Equal(new[] { "7", "9" }, r.Select(x => x.ID));
            Assert.Equal(2, r[0].TaskCount);
            Assert.Equal(new[] { 1, 2 }, r[0].Tasks.Select(t => t.Best));
            Assert.Equal(2, r[0].Tasks[1].NoneConceptIndex);
            // Concepts hold only the attribute levels. Task 1, concept 2 is the row 7,1,2,2,1,1,
            // giving Brand 2 and Price 1 without the ID, task, concept or response columns.
            Assert.Equal(new double[] { 2, 1 }, r[0].Tasks[0].Concepts[1]);
            // The task list built from the same file has 2 entries, the distinct tasks, even
            // though respondent 9 answered only task 1.
            Assert.Equal(2, BuildChoiceTaskList.BuildTaskListFromSingleCsv(file, CultureInfo.InvariantCulture).Count());
        }

        [Fact]
        public void ChoRespondentsAreReadWithDemographicsAndBestWorst()
        {
            // The first line declares one demographic labelled Region. Each respondent block
            // starts with an ID line, and the line after it carries the demographic value, as
            // respondent 1002's 3 shows.
            var file = Write("study.cho", "#demographic 3 Region",
                "1001 1 2 1 1", "2", "3 2", "1 2", "2 1", "2 2", "4 1",
                "1002 1 2 1 1", "3", "3 2", "2 2", "1 1", "2 1", "1 3");
            var data = new CBCData();
            data.SetFileType(DataFileTypes.CHO);
            data.SetDataFile(file);

            // Unlike the CSV file, this file yields a Present none option and the BestWorst
            // response type.
            Assert.Equal(CbcChoiceTaskNoneOption.Present, data.GetNoneOption());
            Assert.Equal(CbcChoiceTaskResponseType.BestWorst, data.GetResponseType());
            var r = ReadAll(data);
            Assert.Equal(new[] { "1001", "1002" }, r.Select(x => x.ID));
            Assert.Equal(new double[] { 3 }, r[1].Demographics);
            var task = r[0].Tasks[0];
            // In respondent 1001's first task there are four concepts, with the none concept last
            // at index 3. That concept is chosen as best and concept 0 as worst; all indices are
            // zero-based.
            Assert.Equal(4, task.NumConcepts);
            Assert.Equal(3, task.NoneConceptIndex);
            Assert.Equal(3, task.Best);
            Assert.Equal(0, task.Worst);
            // The demographic labels are read from the file's first line by
            // ChoDemographicExtractor, independently of CBCData.
            Assert.Equal(new[] { "Region" }, ChoDemographicExtractor.RetrieveDemographicLabels(file, CancellationToken.None));
        }

        [Fact]
        public void DualCsvRespondentsFollowTheirDesignVersion()
        {
            // Design rows are keyed by Version, Task and Concept. Each row in responses.csv gives
            // the respondent's version and one answer per task in T1 and T2.
            var design = Write("design.csv", "Version,Task,Concept,Brand,Price",
                "1,1,1,1,1", "1,1,2,2,2", "1,2,1,1,2", "1,2,2,2,1", "2,1,1,2,2", "2,1,2,1,1", "2,2,1,2,1", "2,2,2,1,2");
            var responses = Write("responses.csv", "Respondent,Version,T1,T2", "a,1,2,0", "b,2,1,1");
            var data = new CBCData { CurrentCulture = CultureInfo.InvariantCulture };
            data.SetFileType(DataFileTypes.DualCsvChoiceFile);
            data.SetDataFile(design);
            data.SetRespondentFile(responses);
            // For this file type the none option is set explicitly rather than asserted from the
            // file.
            data.SetNoneOption(CbcChoiceTaskNoneOption.NoneOn);

            var r = ReadAll(data);
            Assert.Equal(new[] { "a", "b" }, r.Select(x => x.ID));
            // Respondent a answered 2 and 0 under version 1. The expected Best values are 1 for
            // task 1 and 2 for task 2, with NoneConceptIndex 2, so an answer of 0 selects a none
            // concept placed after the two design concepts.
            Assert.Equal(1, r[0].Tasks[0].Best);
            Assert.Equal(2, r[0].Tasks[1].Best);
            Assert.Equal(2, r[0].Tasks[1].NoneConceptIndex);
            // Respondent b follows version 2, whose task 1, concept 1 is Brand 2, Price 2, not
            // version 1's levels 1, 1.
            Assert.Equal(new double[] { 2, 2 }, r[1].Tasks[0].Concepts[0]);
            // Each version has two tasks, so the list has length 2 rather than the four task rows
            // in the design.
            Assert.Equal(2, BuildChoiceTaskList.BuildTaskListFromDualCsv(design, CultureInfo.InvariantCulture).Length);
        }

        private static AttributeModel Model()
        {
            // Three attributes with 3, 2 and 4 levels are coded part-worth, linear and excluded,
            // plus one interaction of attributes 0 and 1. The parameter counts and coded rows
            // asserted below rely on exactly this setup.
            var model = new AttributeModel(new[] { 3, 2, 4 }, aAttributeCodingMethods: new[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear, AttributeCodingMethod.Exclude });
            model.Interactions.Add(new AttributeInteraction(0, 1));
            return model;
        }

        [Fact]
        public void CodedParameterCountIsTheSameForDummyAndEffectsButTheLastLevelIsCodedDifferently()
        {
            var model = Model();
            // Five parameters come from part-worth attribute 0 giving 2, linear attribute 1 giving
            // 1, the excluded attribute giving none, and the interaction giving 2 × 1 = 2.
            Assert.Equal(5, model.GetCodedParameterCount(VariableCodingMethod.Effects));
            Assert.Equal(5, model.GetCodedParameterCount(VariableCodingMethod.DummyCoding));
            Assert.Equal(3, model.GetCodedParameterCount(VariableCodingMethod.Effects, false, true));
            Assert.Equal(4, model.GetCodedParameterCount(0, VariableCodingMethod.Effects, true));
            Assert.Equal(6, ConjointPriorCovarianceMatrixGenerator.Effects(1, model, true).Length);
            Assert.Equal(new[] { 2.0, 1.0 }, ConjointPriorCovarianceMatrixGenerator.Dummy(1, model, false)[0].Take(2));

            var tasks = new CbcChoiceTaskListItemList();
            // Row codes the concept with levels 3, 2, 1, which puts attribute 0 at its last level,
            // with no none option and an empty task list.
            double[] Row(VariableCodingMethod coding) =>
                new CbcDesignCoder(model, CbcChoiceTaskNoneOption.NoNone, coding, tasks, CbcChoiceTaskResponseType.PerTask, 0).CodeConcept(new double[] { 3, 2, 1 }, false);
            // Effects coding maps attribute 0's last level to -1, -1 and dummy coding maps it to
            // 0, 0. The linear column 0.5 is the same under both. The interaction columns are
            // products: -1 × 0.5 = -0.5 under effects and 0 × 0.5 = 0 under dummy.
            Assert.Equal(new[] { -1, -1, 0.5, -0.5, -0.5 }, Row(VariableCodingMethod.Effects));
            Assert.Equal(new[] { 0, 0, 0.5, 0, 0 }, Row(VariableCodingMethod.Dummy));
        }

        [Fact]
        public void AttributeModelAndDataSurviveTheProjectFileXml()
        {
            // Values are set through the properties the XML serializer writes. They are then read
            // back through GetFileType, GetNoneOption and TaskListInfo, where they appear as
            // DualCsv, DualResponseNone and a task with IncludeTask false.
            var data = new CBCData { DataFileType = DataFileTypes.DataFileDualCsv, NoneType = CbcChoiceTaskNoneOption.DualResponse, TaskInfoList = new[] { new CbcChoiceTaskListItem("Task 1", CbcChoiceTaskType.Fixed, false) } };
            var writer = new StringWriter();
            new XmlSerializer(typeof(CBCData)).Serialize(writer, data);
            var back = (CBCData)new XmlSerializer(typeof(CBCData)).Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(DataFileTypes.DualCsv, back.GetFileType());
            Assert.Equal(CbcChoiceTaskNoneOption.DualResponseNone, back.GetNoneOption());
            Assert.False(back.TaskListInfo.Single().IncludeTask);

            writer = new StringWriter();
            // The attribute model is serialized through its SerializableAttributeModel wrapper.
            // Default labels such as Level 2, the coding methods and the interaction all survive
            // the round trip.
            new XmlSerializer(typeof(SerializableAttributeModel)).Serialize(writer, new SerializableAttributeModel(Model()));
            var model = ((SerializableAttributeModel)new XmlSerializer(typeof(SerializableAttributeModel)).Deserialize(new StringReader(writer.ToString()))).ToAttributeModel();
            Assert.Equal(AttributeCodingMethod.Linear, model.AttributeCodingMethods[1]);
            Assert.Equal("Level 2", model[1][1].Label);
            Assert.Equal(1, model.Interactions.Single().Attribute2);
        }

        [Fact]
        public void BuildFileOfTwoRespondentsReadsBackInTheDocumentedLayout()
        {
            // There is one part-worth attribute with three levels, so under effects coding the
            // build writes two level columns plus one for the none concept.
            var model = new AttributeModel(new[] { 3 });
            var tasks = new CbcChoiceTaskListItemList { new CbcChoiceTaskListItem("Task 1", CbcChoiceTaskType.Random, true), new CbcChoiceTaskListItem("Task 2", CbcChoiceTaskType.Random, false) };
            var file = Path.Combine(_dir, "build.bin");
            // Each respondent has two tasks of three concepts with the none concept last, and only
            // the first task's choice differs between them. Task 2 is marked not included in the
            // task list, so each respondent block below holds a single task.
            CbcRespondent Respondent(string id, int best) => new CbcRespondent { ID = id, Tasks =
            {
                new CbcRespondentTask { NumAttributes = 1, Concepts = new[] { new double[] { 1 }, new double[] { 3 }, new double[] { 0 } }, NoneConceptIndex = 2, Best = best },
                new CbcRespondentTask { NumAttributes = 1, Concepts = new[] { new double[] { 2 }, new double[] { 1 }, new double[] { 0 } }, NoneConceptIndex = 2, Best = 0 }
            } };
            // The trailing byte array appears verbatim in the file right after the four leading
            // ints.
            using (var build = new CbcBuildFileWriter(file, model, CbcChoiceTaskNoneOption.NoneOn, VariableCodingMethod.Effects, false, tasks, CbcChoiceTaskResponseType.PerTask, 0, new byte[] { 7, 8 }))
            {
                Assert.Equal(OperationResultStatus.Success, build.AddRespondent(Respondent("r1", 1), 1).Status);
                Assert.Equal(OperationResultStatus.Success, build.AddRespondent(Respondent("r2", 2), 2.5).Status);
                // EndBuild's model reports both added respondents.
                Assert.Equal(2, build.EndBuild(true, null, CancellationToken.None).Model.RespondentCount);
            }

            // Everything is read back strictly in write order: leading ints, extra bytes,
            // settings, the attribute definition, the parameter labels, then one block per
            // respondent. The final assertion shows nothing follows the last respondent.
            using (var br = new BinaryReader(File.OpenRead(file)))
            {
                Assert.Equal(new[] { 0x46434243, 1, 2, 2 }, new[] { br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32() });
                Assert.Equal(new byte[] { 7, 8 }, br.ReadBytes(2));
                Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32() });
                Assert.False(br.ReadBoolean());
                Assert.Equal(1, br.ReadInt32());
                Assert.Equal(("Attribute 1", 3, (int)AttributeCodingMethod.PartWorth), (br.ReadString(), br.ReadInt32(), br.ReadInt32()));
                Assert.Equal(new[] { ("Level 1", 1.0), ("Level 2", 2.0), ("Level 3", 3.0) }, Enumerable.Range(0, 3).Select(_ => (br.ReadString(), br.ReadDouble())));
                Assert.Equal(0, br.ReadInt32());
                Assert.Equal(3, br.ReadInt32());
                // There are three parameter labels: the two effects-coded levels of the attribute
                // and the none column.
                Assert.Equal(new[] { "Attribute 1: Level 1", "Attribute 1: Level 2", "None" }, new[] { br.ReadString(), br.ReadString(), br.ReadString() });
                Assert.True(br.ReadBoolean());
                foreach (var (id, weight, chosen) in new[] { ("r1", 1.0, 1), ("r2", 2.5, 2) })
                {
                    // Each respondent block starts with the ID, the weight passed to
                    // AddRespondent, 0 and 1; the 1 matches the single included task.
                    Assert.Equal((id, weight, 0, 1), (br.ReadString(), br.ReadDouble(), br.ReadInt32(), br.ReadInt32()));
                    Assert.Equal(((byte)0, 0, 1.0, 3), (br.ReadByte(), br.ReadInt32(), br.ReadDouble(), br.ReadInt32()));
                    // Three concept rows of four doubles each: three coded columns plus a last
                    // column that is 1 only for the chosen concept, which FindIndex locates.
                    var rows = Enumerable.Range(0, 3).Select(_ => Enumerable.Range(0, 4).Select(__ => br.ReadDouble()).ToArray()).ToArray();
                    // Level 3 under effects coding is -1, -1 with 0 in the none column, while the
                    // none concept codes as 0, 0, 1.
                    Assert.Equal(new double[] { -1, -1, 0 }, rows[1].Take(3));
                    Assert.Equal(new double[] { 0, 0, 1 }, rows[2].Take(3));
                    Assert.Equal(chosen, Array.FindIndex(rows, x => x[3] == 1));
                }
                Assert.Equal(br.BaseStream.Length, br.BaseStream.Position);
            }
        }
    }
}
