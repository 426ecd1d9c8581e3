namespace BRASATEC.Data.Abstractions
{
    /// <summary>Kind of a data variable. Folders name the same kinds differently, hence the aliases.</summary>
    public enum VariableType
    {
        Unset = 0,
        Numeric = 1,
        Continuous = Numeric,
        Integer = Numeric,
        Categorical = 2,
        Discrete = Categorical
    }
}
