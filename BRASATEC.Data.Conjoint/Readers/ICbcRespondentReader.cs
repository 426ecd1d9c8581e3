using System;
using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.Files.Readers.Cbc
{
    /// <summary>Reads the respondents of a choice data file one by one.</summary>
    public interface ICbcRespondentReader : IDisposable
    {
        /// <summary>The next respondent, or null at the end of the data.</summary>
        CbcRespondent ReadNextRespondent();
    }
}
