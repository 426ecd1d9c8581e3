using System;
using System.Collections.Generic;
using System.Threading;

namespace BRASATEC.Desktop.Legacy.Demographics
{
    /// <summary>Demographic variables per respondent, read from a demographics file.</summary>
    public interface IDemographicData
    {
        string DemographicsFile { get; set; }
        event EventHandler DemographicFileChanged;
        bool IsDemographicDataAvailable { get; }
        IList<string> DemographicLabels { get; }
        string GetDemographicLabel(int idx);

        /// <summary>Per variable: the category count, or a negative number for a continuous variable.</summary>
        IList<int> DemographicCategories { get; }
        IEnumerable<string> RespondentIDs { get; }
        void ReadDemographicFile(CancellationToken cancellationToken);
        bool GetRespondent(string respondentId, out double[] values);
    }
}
