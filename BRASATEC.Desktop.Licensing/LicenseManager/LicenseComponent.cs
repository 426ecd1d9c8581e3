namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>What a licence limit counts.</summary>
    public enum LicenseComponent
    {
        Run,
        Analysis,
        Cases,
        Respondent,
        Respondents = Respondent
    }
}
