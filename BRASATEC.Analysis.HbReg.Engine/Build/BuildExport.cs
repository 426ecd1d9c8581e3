/*
 * Streams a build to CSV: a header of Respondent, the build's variable labels and Response, then
 * one record per kept task. Covariates are never coded here, because the build is opened without
 * an alpha matrix. Respondents that are not qualified or have no task rows are skipped and do not
 * count toward the licence limit on respondents written. Numbers are formatted in the
 * application's current culture.
 */
using System.Globalization;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.HbReg.Core;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Analysis.Build.HbReg
{
    /// <summary>Writes a model's build as CSV: a row per task with the respondent ID, the coded columns and the response.</summary>
    public static class BuildExport
    {
        public static void Export(ILicenseManager licenseManager, string fileName, IData data, IDemographicData demo, ITaskListInfo tasks, IRespondentFilterInfo filters, IVariableInfo varinfo, IBuildModelInfoProvider model, IApplicationSettings settings)
        {
            int limit = licenseManager.GetLicenseLimit(ProductCode.HBReg, LicenseComponent.Respondent);
            CultureInfo culture = settings.CurrentCulture;
            int count = 0;
            using (var build = Build.Open(data, demo, tasks, filters, null, varinfo, model))
            using (var writer = new CsvFileWriter(fileName, culture))
            {
                writer.WriteRecord(new[] { "Respondent" }.Concat(Build.CreateVariableLabelList(varinfo, model)).Concat(new[] { "Response" }));
                for (var r = build.GetNextRespondent(); r.Status != BuildRespondentResultStatus.EOF && count < limit; r = build.GetNextRespondent())
                {
                    if (r.Status != BuildRespondentResultStatus.OK || r.Respondent.X.Length == 0)
                        continue;
                    count++;
                    for (int t = 0; t < r.Respondent.X.Length; t++)
                        writer.WriteRecord(new[] { r.Respondent.ID }.Concat(r.Respondent.X[t].Concat(new[] { r.Respondent.Y[t] }).Select(v => v.ToString(culture))));
                }
            }
        }
    }
}
