/*
 * Tests for the regression project's WinForms dialogs, driven without showing them. Each test
 * builds a small project or variable table from inline CSV and initializes a dialog. It then reads
 * the dialog's controls or private members by reflection to check what the dialog lists, imports
 * or previews. Data files go into a per-instance temporary folder that is deleted on dispose.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.HbReg.Project;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.WinForms.HbReg.Data;
using BRASATEC.Desktop.WinForms.HbReg.Project;
using FarPoint.Win.Spread;
using Prism.Events;
using Xunit;

namespace BRASATEC.Tests
{
    public class HbRegViewsTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "hbregviews_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Only the culture and the settings lookup are needed here; the invariant culture makes
        /// numbers parse with a period.
        /// </summary>
        private class Settings : IApplicationSettings
        {
            public CultureInfo CurrentCulture { get; set; } = CultureInfo.InvariantCulture;
            public object GetSetting(string name) => null;
        }

        public HbRegViewsTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Writes the text under the test folder and returns the full path for the project or the
        /// import to read.
        /// </summary>
        private string Write(string name, string text)
        {
            string file = Path.Combine(_dir, name);
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void PartWorthConstraintsNeedDummyOrEffectsAndLinearOnesRefuseDummy()
        {
            var project = HBRegProject.Create(Write("data.csv", "RespID,Brand,Size,Liking\n1,1,2.5,7\n1,2,1,5\n"), null, null, null, new Settings());
            var vars = project.VariableInfo;
            // The variables are indexed Brand 0, Size 1 and Liking 2; the respondent id column is
            // not among them.
            vars.SetVariableType(2, HbRegVariableType.Dependent);
            var model = project.ModelManager.GetModel(2, vars, false);
            model.AddVariableSpec(0, AttributeCodingMethod.Dummy);
            model.AddVariableSpec(1, AttributeCodingMethod.Linear);
            var form = new AddConstraintForm();
            form.Initialize(model.ConstraintInfo, model, vars);
            // The first combo box lists the variables a constraint can apply to, and the radio
            // buttons choose the constraint type.
            var variables = form.Controls.OfType<ComboBox>().First();
            var types = form.Controls.OfType<RadioButton>().ToArray();

            // With the default type, only the dummy-coded Brand is offered and the linear Size is
            // not.
            Assert.Equal(new[] { "Brand (Dummy-coded)" }, variables.Items.Cast<object>().Select(i => i.ToString()));
            // Checking the second type rebuilds the list: Brand drops out and Size appears.
            types[1].Checked = true;
            Assert.DoesNotContain(variables.Items.Cast<object>(), i => i.ToString().StartsWith("Brand"));
            Assert.Contains(variables.Items.Cast<object>(), i => i.ToString().StartsWith("Size"));
        }

        [Fact]
        public void ImportedCategoryInfoSetsLabelsAndValuesOfExistingCategories()
        {
            var table = new VariableTable();
            table.AddVariable("Brand", HbRegVariableType.Independent);
            table.AddVariableCategory(0, "Category 1", 0);
            table.AddVariableCategory(0, "Category 2", 0);
            var view = new VariableInfoView();
            view.Initialize(table, CultureInfo.InvariantCulture);

            // ImportCategoryInfo is private, so it is invoked by reflection with the path of the
            // file to import.
            typeof(VariableInfoView).GetMethod("ImportCategoryInfo", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { Write("values.csv", "Variable,Category,Label,Value\n1,2,Blue,2.5\n1,3,Green,4\n") });

            // Variable 1 and category 2 are one-based and map to Brand's second category, which
            // becomes Blue with value 2.5. The row for category 3 matches no existing category and
            // adds none, and category 1 is left as it was.
            Assert.Equal(new[] { "Category 1", "Blue" }, table.GetVariableCategoryLabels(0));
            Assert.Equal(new[] { 0.0, 2.5 }, table.GetVariableCategoryValues(0));
        }

        [Fact]
        public void BuildPreviewShowsTheFirstRespondentsCodedTasksAndResponses()
        {
            var project = HBRegProject.Create(Write("data.csv", "RespID,Brand,Size,Liking\n1,1,2.5,7\n1,3,1,5\n2,2,2,6\n"), null, null, null, new Settings());
            var vars = project.VariableInfo;
            vars.SetVariableType(2, HbRegVariableType.Dependent);
            var model = project.ModelManager.GetModel(2, vars, false);
            model.AddVariableSpec(0, AttributeCodingMethod.Dummy);
            model.AddVariableSpec(1, AttributeCodingMethod.Linear);
            var form = new BuildPreviewForm();

            // Licensing(false) leaves the demonstration limits in place, and three rows are far
            // below them.
            Assert.True(form.Initialize(new LicenseManager(new Licensing(false), new EventAggregator()), model,
                project.DataInfo, vars, project.DemographicData, project.TaskListInfo, project.RespondentFilterInfo));

            // sheetData is the private grid that holds the preview.
            var sheet = (SheetView)typeof(BuildPreviewForm).GetField("sheetData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            Assert.Equal("Response", sheet.ColumnHeader.Cells.Get(0, 4).Value);
            // Respondent 1 has two tasks and respondent 2 has one; only the first respondent is
            // shown, so there are two rows.
            Assert.Equal(2, sheet.RowCount);
            // The columns are Constant, Brand category 2, Brand category 3, Size and Response.
            // Brand 1 is the reference and codes as 0, 0, followed by size 2.5 and response 7.
            Assert.Equal(new object[] { 1.0, 0.0, 0.0, 2.5, 7.0 }, new[] { 0, 1, 2, 3, 4 }.Select(c => sheet.Cells[0, c].Value));
            // Brand 3 sets the third column, followed by size 1 and response 5.
            Assert.Equal(new object[] { 1.0, 0.0, 1.0, 1.0, 5.0 }, new[] { 0, 1, 2, 3, 4 }.Select(c => sheet.Cells[1, c].Value));
        }
    }
}
