using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Data.Conjoint.Attributes.Core.Extensions
{
    /// <summary>Counts of the coded design columns of an attribute model.</summary>
    public static class AttributeModelExtensions
    {
        /// <summary>
        /// Coded columns of one attribute: none when excluded; k - 1 for part-worth (dummy or effects,
        /// the coding changes values, not the count); k when the none is included in the design
        /// (every level coded); 1 for linear and the other value codings.
        /// </summary>
        public static int GetAttributeColumnCount(this IAttributeModel model, int attribute)
        {
            int levels = model[attribute].Count;
            switch (model.AttributeCodingMethods[attribute])
            {
                case AttributeCodingMethod.Exclude:
                    return 0;
                case AttributeCodingMethod.Effects:
                case AttributeCodingMethod.Dummy:
                    return levels > 0 ? levels - 1 : 0;
                case AttributeCodingMethod.NoneIncluded:
                    return levels;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Number of coded parameters: main effects, then (unless <paramref name="mainEffectsOnly"/>)
        /// the interactions as products of both attributes' columns, plus one for the none when
        /// <paramref name="includeNone"/>.
        /// </summary>
        public static int GetCodedParameterCount(this IAttributeModel model, VariableCodingMethod coding, bool includeNone = false, bool mainEffectsOnly = false)
        {
            int count = Enumerable.Range(0, model.Count).Sum(a => model.GetAttributeColumnCount(a));
            if (!mainEffectsOnly)
            {
                count += model.Interactions.Sum(i => model.GetAttributeColumnCount(i.Attribute1) * model.GetAttributeColumnCount(i.Attribute2));
            }
            return includeNone ? count + 1 : count;
        }
    }
}
