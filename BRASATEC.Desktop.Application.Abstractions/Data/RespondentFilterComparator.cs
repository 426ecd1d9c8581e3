namespace BRASATEC.Data.RespondentFilters.Abstractions
{
    /// <summary>Comparison of a respondent filter. Folders name the same comparisons differently, hence the aliases.</summary>
    public enum RespondentFilterComparator
    {
        Equal = 0,
        Equals = Equal,
        EqualTo = Equal,
        NotEqual = 1,
        NotEquals = NotEqual,
        NotEqualTo = NotEqual,
        GreaterThan = 2,
        LessThan = 3,
        GreaterThanOrEqual = 4,
        GreaterThanOrEqualTo = GreaterThanOrEqual,
        LessThanOrEqual = 5,
        LessThanOrEqualTo = LessThanOrEqual
    }
}
