using System;
using System.Threading;
using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    /// <summary>The choice data of a project and how to read its respondents.</summary>
    public interface ICBCData
    {
        event EventHandler DataFileChanged;

        DataFileTypes GetFileType();
        string GetDataFile();
        string GetRespondentFile();
        CbcChoiceTaskNoneOption GetNoneOption();
        CbcChoiceTaskResponseType GetResponseType();

        /// <summary>Lines naming the data file(s) and their format, for reports.</summary>
        string GetDataFileString();

        string GetSummary(CancellationToken cancellationToken);

        void OpenDataFile();

        /// <summary>The next respondent, or null at the end of the data.</summary>
        CbcRespondent ReadNextRespondent();

        void CloseDataFile();
    }
}
