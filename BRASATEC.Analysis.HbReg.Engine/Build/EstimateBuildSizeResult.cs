namespace BRASATEC.Analysis.Build.HbReg
{
    /// <summary>How many respondents a build yields (up to the licence limit) and the bytes they take.</summary>
    public class EstimateBuildSizeResult
    {
        public int BuiltRespondentCount { get; set; }
        public long BuildSize { get; set; }
        public int VariableCount { get; set; }
    }
}
