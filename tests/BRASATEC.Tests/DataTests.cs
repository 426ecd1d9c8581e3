/*
 * Covers data utilities: CSV writing and reading with a culture's separators, demographic CSV
 * files, respondent filters, covariate coding for the alpha matrix, a memory-mapped list and a
 * thread pool that runs heavy work alone. Each instance writes its files to its own temporary
 * folder, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.Shared.SpecializedThreadPool;
using Xunit;
using FilterInfo = BRASATEC.Desktop.Data.RespondentFilterInfo.RespondentFilterInfo;

namespace BRASATEC.Tests
{
    public class DataTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "DataTests" + Guid.NewGuid().ToString("N"));

        public DataTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        private static CultureInfo Semicolon()
        {
            // GetCultureInfo returns a read-only culture, so it is cloned before the separators
            // are changed. 1.5 then formats as 1,5, and fields containing a semicolon must be
            // quoted.
            var culture = (CultureInfo)CultureInfo.GetCultureInfo("de-DE").Clone();
            culture.TextInfo.ListSeparator = ";";
            culture.NumberFormat.NumberDecimalSeparator = ",";
            return culture;
        }

        [Fact]
        public void CsvRoundTripUsesListSeparatorAndQuotes()
        {
            var file = Path.Combine(_dir, "t.csv");
            var culture = Semicolon();
            using (var writer = new CsvFileWriter(file, culture))
            {
                writer.WriteRecord(new List<string> { "ID", "a;b", "say \"hi\"", "two\nlines" });
                writer.WriteRecord(new List<string> { "7", 1.5.ToString(culture) });
            }
            // Fields with the separator, quotes or a newline are quoted, and inner quotes are
            // doubled. The byte-order mark is trimmed before comparing, and splitting on CRLF
            // keeps the embedded LF inside the first record.
            Assert.Equal("ID;\"a;b\";\"say \"\"hi\"\"\";\"two\nlines\"", File.ReadAllText(file).Split(new[] { "\r\n" }, StringSplitOptions.None)[0].TrimStart('\uFEFF'));
            using (var reader = new CsvFileReader(file, true, culture))
            {
                Assert.Equal(new[] { "ID", "a;b", "say \"hi\"", "two\nlines" }, reader.ColumnLabels);
                Assert.Equal(new[] { "7", "1,5" }, reader.ReadRecord());
                // Line is 3 after one data record because the header's quoted field spans two
                // physical lines.
                Assert.Equal(3, reader.Line);
                Assert.Null(reader.ReadRecord());
                // SeekToBegin returns to the first data record, not the header, so the next read
                // yields 7.
                reader.SeekToBegin();
                Assert.Equal("7", reader.ReadRecord()[0]);
            }
        }

        [Fact]
        public void DemographicFileReadsLabelsValuesAndCategories()
        {
            var file = Path.Combine(_dir, "demo.csv");
            // Spaces around r1 are trimmed, and r2's blank Income reads as NaN.
            // BuildDemographicCategories gives 3 for Region, whose values are 1 to 3, and -1 for
            // Income.
            File.WriteAllText(file, "Resp,Region,Income\r\n r1 ,3,1.5\r\nr2,1,\r\nr3,2,4\r\n");
            var culture = CultureInfo.InvariantCulture;
            Assert.Equal(new[] { "Region", "Income" }, DemographicFile.GetVariableLabels(file, culture));
            Assert.Equal(new[] { 3, -1 }, DemographicFile.BuildDemographicCategories(file, culture));
            var demo = new DemographicFile(file, culture, CancellationToken.None);
            Assert.Equal(new[] { "r1", "r2", "r3" }, demo.RespondentIDs);
            Assert.Equal(new[] { 3, 1.5 }, demo["r1"].Variables);
            Assert.True(double.IsNaN(demo["r2"].Variables[1]));
            Assert.Null(demo["r9"]);

            // This content starts with a data row. The labels therefore default to Variable1, and
            // the non-numeric x makes the constructor throw FormatException.
            File.WriteAllText(file, "r1,2\r\nr2,x\r\n");
            Assert.Equal(new[] { "Variable1" }, DemographicFile.GetVariableLabels(file, culture));
            Assert.Throws<FormatException>(() => new DemographicFile(file, culture, CancellationToken.None));
        }

        [Fact]
        public void RespondentQualifiesWhenEveryValidFilterPasses()
        {
            var filters = new FilterInfo { Enabled = true };
            filters.AddRespondentFilter(0, RespondentFilterComparator.GreaterThanOrEqual, 2);
            filters.AddRespondentFilter(1, RespondentFilterComparator.NotEqual, 5);
            // A filter on index -1 is invalid: IsFilterValid(2) is false and QueryErrors reports
            // it. Qualification and the summary both ignore it, so {2, 4} still qualifies.
            filters.AddRespondentFilter(-1, RespondentFilterComparator.Equal, 1);
            Assert.True(filters.IsQualified(new[] { 2.0, 4 }));
            Assert.False(filters.IsQualified(new[] { 2.0, 5 }));
            Assert.False(filters.IsQualified(new[] { 1.0, 4 }));
            Assert.False(filters.IsFilterValid(2));
            Assert.Single(filters.QueryErrors());
            // The summary numbers variables from 1, so index 0 prints as Variable 1. The expected
            // text is converted to the platform newline.
            Assert.Equal("Respondent filters:\r\n  Variable 1 >= 2\r\n  Variable 2 != 5".Replace("\r\n", Environment.NewLine), filters.GetFilterSummary(true, null));
        }

        [Fact]
        public void CovariatesAreDummyCodedAfterAnIntercept()
        {
            // Region (discrete, 3 categories) and Income (continuous) are included and Age is not.
            // That gives 4 coded columns: an intercept, 3 − 1 Region columns and Income.
            var alpha = new AlphaMatrixInfo
            {
                Type = AlphaMatrixType.DefineByCovariableSets,
                CovariateInfo = new[]
                {
                    new CovariateVariableInfo(true, "Region", VariableType.Discrete, 3),
                    new CovariateVariableInfo(false, "Age", VariableType.Continuous, 0),
                    new CovariateVariableInfo(true, "Income", VariableType.Continuous, 0)
                }
            };
            var copy = alpha.Clone();
            // Changing the original after Clone leaves the copy unchanged, so the copy still
            // includes Region.
            alpha.SetCovariate(0, false, "Region", VariableType.Discrete, 3);
            Assert.Equal(2, copy.NumIncludedCovariates);
            Assert.Equal(4, copy.NumCodedCovariates);
            // Region 2 codes as 0, 1 and Region 3, the last category, as 0, 0. Income passes
            // through as 7.5 and the excluded Age value 40 is dropped.
            Assert.Equal(new[] { 1, 0, 1, 7.5 }, copy.CodeCovariates(new[] { 2, 40, 7.5 }));
            Assert.Equal(new[] { 1, 0, 0, 7.5 }, copy.CodeCovariates(new[] { 3, 40, 7.5 }));
            Assert.False(copy.IsDefault());
            Assert.Empty(copy.QueryErrors());
        }

        [Fact]
        public void MemoryMappedListReadsBackWrittenItems()
        {
            using (var list = new MemoryMappedList<double[]>())
            {
                using (var writer = list.GetWriter())
                {
                    for (int i = 0; i < 100; i++)
                    {
                        // Item i holds i copies of i, so item 0 is empty and item 57 holds only
                        // 57.0.
                        writer.Add(Enumerable.Repeat((double)i, i).ToArray());
                    }
                }
                Assert.Equal(100, list.Count);
                Assert.Equal(new[] { 57.0 }, list[57].Distinct());
                Assert.Empty(list[0]);
            }
        }

        [Fact]
        public void HeavyWorkRunsAloneUntilItEnds()
        {
            using (var gate = new ManualResetEventSlim())
            using (var done = new CountdownEvent(2))
            using (var pool = new SpecializedThreadPool())
            {
                bool lightStarted = false;
                // The first job's weight far exceeds the second's. While the gate stays closed the
                // heavy job keeps running, and the light job must not start within 300 ms. Opening
                // the gate lets both jobs signal within 5 s.
                pool.QueueWork(long.MaxValue / 2, () => { gate.Wait(); done.Signal(); });
                pool.QueueWork(1, () => { lightStarted = true; done.Signal(); });
                Thread.Sleep(300);
                Assert.False(lightStarted);
                gate.Set();
                Assert.True(done.Wait(5000));
            }
        }
    }
}
