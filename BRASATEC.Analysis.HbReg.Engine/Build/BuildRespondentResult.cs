namespace BRASATEC.Analysis.Build.HbReg
{
    public enum BuildRespondentResultStatus
    {
        OK,
        EOF,
        NOTQUALIFIED
    }

    /// <summary>The next respondent of a build, or why there is none.</summary>
    public class BuildRespondentResult
    {
        public BuildRespondentResult(BuildRespondentResultStatus status, BuildRespondent respondent = null)
        {
            Status = status;
            Respondent = respondent;
        }

        public BuildRespondentResultStatus Status { get; }
        public BuildRespondent Respondent { get; }
    }
}
