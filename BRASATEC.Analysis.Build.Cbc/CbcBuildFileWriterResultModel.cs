/*
 * Carries a finished build's counts of respondents written, choice sets written and coded
 * parameters.
 */
namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
    /// <summary>What a finished build holds.</summary>
    public class CbcBuildFileWriterResultModel
    {
        public int RespondentCount { get; set; }
        public int TaskCount { get; set; }
        public int ParameterCount { get; set; }
    }
}
