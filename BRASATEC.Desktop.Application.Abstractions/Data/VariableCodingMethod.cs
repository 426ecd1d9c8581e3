namespace BRASATEC.Data.VariableCoding.Abstractions
{
    /// <summary>How categorical variables are coded for estimation. Folders name the same codings differently, hence the aliases.</summary>
    public enum VariableCodingMethod
    {
        /// <summary>Dummy coding, last level omitted (engine code 0).</summary>
        Dummy = 0,
        DummyCoding = Dummy,
        DummyTail = Dummy,
        ZeroCentered = Dummy,
        /// <summary>Effects coding (engine code 1).</summary>
        Effects = 1,
        EffectsCoding = Effects,
        DummyEffects = 2,
        Legacy = 3
    }
}
