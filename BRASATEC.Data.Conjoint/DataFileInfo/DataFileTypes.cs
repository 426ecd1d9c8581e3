namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    /// <summary>Kind of choice data file. Folders name the same kinds differently, hence the aliases.</summary>
    public enum DataFileTypes
    {
        /// <summary>Legacy CHO/CHS text file.</summary>
        LegacyCho = 0,
        Cho = LegacyCho,
        CHO = LegacyCho,
        LegacyChoice = LegacyCho,
        DataFileLegacyCho = LegacyCho,
        /// <summary>One CSV file with design and answers.</summary>
        SingleCsv = 1,
        CSV = SingleCsv,
        SingleCSV = SingleCsv,
        SingleCsvChoiceFile = SingleCsv,
        SingeCSVWithCulture = SingleCsv,
        DataFileSingleCsv = SingleCsv,
        Tabular = SingleCsv,
        /// <summary>A design CSV and a response CSV.</summary>
        DualCsv = 2,
        DualCSV = DualCsv,
        DualCsvChoiceFile = DualCsv,
        DataFileDualCsv = DualCsv
    }
}
