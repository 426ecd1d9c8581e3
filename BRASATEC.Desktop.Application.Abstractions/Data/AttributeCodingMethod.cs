/*
 * Aliases share the number of their main name, so PartWorth, Effect, EffectsCoding, Part and
 * Categorical all equal Effects (1). Enum.ToString on an aliased value may print any of its names,
 * which is why ToDescription looks for a Description on every name with that value and GetValues
 * lists each number once.
 */
using System.ComponentModel;

namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
    /// <summary>How a conjoint attribute (or regression variable) is coded. Folders name the same codings differently, hence the aliases.</summary>
    public enum AttributeCodingMethod
    {
        [Description("Dummy-coded")] Dummy = 0,
        DummyFromFirstLevel = Dummy,
        [Description("Part-worth (effects-coded)")] Effects = 1,
        Effect = Effects,
        EffectsCoding = Effects,
        PartWorth = Effects,
        Part = Effects,
        Categorical = Effects,
        [Description("Linear")] Linear = 2,
        Quantitative = Linear,
        [Description("Standard (values as given)")] Standard = 3,
        /// <summary>
        /// None is an alias of Exclude (4), not the zero value; default(AttributeCodingMethod) is
        /// Dummy.
        /// </summary>
        [Description("Excluded")] Exclude = 4,
        Excluded = Exclude,
        None = Exclude,
        [Description("User-specified")] UserItem = 5,
        [Description("Dual-coded")] DualCoded = 6,
        [Description("Price slope")] PriceSlope = 7,
        [Description("Paired")] Paired = 8,
        [Description("Matrix")] Matrix = 9,
        [Description("Internal code")] SSInternalCode = 10,
        /// <summary>
        /// NoneIncluded shares value 11 with this name, not with None.
        /// </summary>
        [Description("Item (importance)")] CodedOneAttributeThatIsImportance = 11,
        NoneIncluded = CodedOneAttributeThatIsImportance,
        [Description("Custom")] Custom = 12,
        [Description("Double")] Double = 13,
        [Description("Threshold")] Threshold = 14,
        [Description("Full utility")] FullUtility = 15,
        [Description("Efficient")] Efficient = 16,
        [Description("Defined")] Defined = 17,
        [Description("Quadratic")] Quadratic = 18,
        [Description("Exponential")] Exponential = 19
    }
}
